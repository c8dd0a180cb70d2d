<%@ WebService Language="C#" Class="Welririx.LedgerService.AssetValuation" %>
