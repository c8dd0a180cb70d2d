<%-- Stand-in for the ledger's asset valuation web service: the endpoint of AssetValuationService.cs. --%>
<%@ WebService Language="C#" Class="Welririx.LedgerService.AssetValuation" %>
