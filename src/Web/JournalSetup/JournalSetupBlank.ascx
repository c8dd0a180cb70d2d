<%@ Control language="c#" Inherits="Welririx.AssetManagement.AssetValuation.Blank" %>
