<%@ Control language="c#" Inherits="Welririx.AssetManagement.AssetValuation.AssetValuationInfoViewer_Details" %>
<wx:EditBox id="EBAcquisitionDate" runat="server" Caption="Acquisition date" Bind="AssetValuation.AcquisitionDate" DataType="Date" Required="true" />
<wx:EditBox id="EBAcquisitionType" runat="server" Caption="Acquisition type" Bind="AssetValuation.AcquisitionType" />
<wx:EditBox id="EBInitialCost" runat="server" Caption="Initial cost" Bind="AssetValuation.InitialCost" DataType="Decimal" Required="true" />
<wx:EditBox id="EBResidualValue" runat="server" Caption="Residual value" Bind="AssetValuation.ResidualValue" DataType="Decimal" />
<wx:EditBox id="EBExpectedLife" runat="server" Caption="Expected life (years)" Bind="AssetValuation.ExpectedLife" DataType="Double" />
<wx:EditBox id="EBDeprecRate" runat="server" Caption="Depreciation rate (%)" Bind="AssetValuation.DepreciationRate" DataType="Double" />
<wx:EditBox id="EBResidualLife" runat="server" Caption="Residual life (years)" Bind="AssetValuation.ResidualLife" DataType="Double" />
<wx:EditBox id="EBTaxValuation" runat="server" Caption="Tax valuation" Bind="AssetValuation.TaxValuation" DataType="Decimal" />
<wx:EditBox id="EBInsuranceValuation" runat="server" Caption="Insurance valuation" Bind="AssetValuation.InsuranceValuation" DataType="Decimal" />
