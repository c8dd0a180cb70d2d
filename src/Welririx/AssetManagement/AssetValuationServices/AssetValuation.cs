/*
 * A client proxy for a remote asset valuation SOAP service, built on SoapHttpClientProtocol. Each
 * of the four operations comes as a blocking call plus a Begin/End pair, and all of them pass
 * their arguments through Invoke or BeginInvoke as an ordered object array. Every reply carries a
 * WelririxCoreWebServiceWebServiceResult at index 0. GetAssetFinancialTransactions also returns
 * its ref column list and DataSet at indexes 1 and 2. The classes and enums below are shaped by
 * their XmlType attributes so that XmlSerializer matches the server's type names and namespace.
 */
using System;
using System.Data;
using System.Web.Services;
using System.Diagnostics;
using System.ComponentModel;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Welririx.AssetManagement.AssetValuationServices
{
	/// <summary>
	/// The debugger steps over these members. Every call goes to the Url set in the constructor
	/// unless a caller assigns another one first.
	/// </summary>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name="AssetValuationSoap", Namespace="http://welririx.com/")]
	public class AssetValuation : System.Web.Services.Protocols.SoapHttpClientProtocol {
		/// <summary>
		/// Only the default endpoint is set here, so callers must reassign Url before any call that
		/// should reach a different host.
		/// </summary>
		public AssetValuation() {
			this.Url = "http://services.example/welririx8services/AssetManagement/AssetValuationServices/assetvaluation.asmx";
		}

		/// <summary>
		/// A document/literal wrapped call, so parameter names become XML element names: renaming a
		/// parameter changes the request the server receives.
		/// </summary>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://welririx.com/PostJournalEntries", RequestNamespace="http://welririx.com/", ResponseNamespace="http://welririx.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public WelririxCoreWebServiceWebServiceResult PostJournalEntries(int AssValRunKey, string ticket) {
			// Arguments are serialized in array order, and the reply array puts the return value
			// first.
			object[] results = this.Invoke("PostJournalEntries", new object[] {
						AssValRunKey,
						ticket});
			return ((WelririxCoreWebServiceWebServiceResult)(results[0]));
		}

		/// <summary>
		/// Returns at once. The same IAsyncResult must later go to EndPostJournalEntries, which
		/// blocks until the reply arrives.
		/// </summary>
		public System.IAsyncResult BeginPostJournalEntries(int AssValRunKey, string ticket, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("PostJournalEntries", new object[] {
						AssValRunKey,
						ticket}, callback, asyncState);
		}

		/// <summary>
		/// Faults raised by the remote call surface here rather than in the Begin method.
		/// </summary>
		public WelririxCoreWebServiceWebServiceResult EndPostJournalEntries(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((WelririxCoreWebServiceWebServiceResult)(results[0]));
		}
		
		/// <summary>
		/// Both ref arguments are sent to the server and then overwritten by the reply. Column
		/// items are written as wsGridColumn elements.
		/// </summary>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://welririx.com/GetAssetFinancialTransactions", RequestNamespace="http://welririx.com/", ResponseNamespace="http://welririx.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public WelririxCoreWebServiceWebServiceResult GetAssetFinancialTransactions(int AssetKey, string BookID, [System.Xml.Serialization.XmlArrayItemAttribute("wsGridColumn", IsNullable=false)] ref WelririxAssetManagementAssetValuationwsGridColumn[] ColumnsInfo, ref System.Data.DataSet FinancialData) {
			object[] results = this.Invoke("GetAssetFinancialTransactions", new object[] {
						AssetKey,
						BookID,
						ColumnsInfo,
						FinancialData});
			// The reply array is ordered as return value, then ref parameters in declared order,
			// so ColumnsInfo is index 1 and FinancialData is index 2.
			ColumnsInfo = ((WelririxAssetManagementAssetValuationwsGridColumn[])(results[1]));
			FinancialData = ((System.Data.DataSet)(results[2]));
			return ((WelririxCoreWebServiceWebServiceResult)(results[0]));
		}
		
		/// <summary>
		/// Inputs are passed by value here; the updated columns and data come back through the out
		/// parameters of the End method.
		/// </summary>
		public System.IAsyncResult BeginGetAssetFinancialTransactions(int AssetKey, string BookID, WelririxAssetManagementAssetValuationwsGridColumn[] ColumnsInfo, System.Data.DataSet FinancialData, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("GetAssetFinancialTransactions", new object[] {
						AssetKey,
						BookID,
						ColumnsInfo,
						FinancialData}, callback, asyncState);
		}
		
		/// <summary>
		/// Uses the same index layout as the blocking call: 0 is the result, 1 the columns, 2 the
		/// DataSet.
		/// </summary>
		public WelririxCoreWebServiceWebServiceResult EndGetAssetFinancialTransactions(System.IAsyncResult asyncResult, out WelririxAssetManagementAssetValuationwsGridColumn[] ColumnsInfo, out System.Data.DataSet FinancialData) {
			object[] results = this.EndInvoke(asyncResult);
			ColumnsInfo = ((WelririxAssetManagementAssetValuationwsGridColumn[])(results[1]));
			FinancialData = ((System.Data.DataSet)(results[2]));
			return ((WelririxCoreWebServiceWebServiceResult)(results[0]));
		}
		
		/// <summary>
		/// Sends only the ticket string and returns the server's result object unchanged.
		/// </summary>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://welririx.com/GetLastError", RequestNamespace="http://welririx.com/", ResponseNamespace="http://welririx.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public WelririxCoreWebServiceWebServiceResult GetLastError(string ticket) {
			object[] results = this.Invoke("GetLastError", new object[] {
						ticket});
			return ((WelririxCoreWebServiceWebServiceResult)(results[0]));
		}
		
		public System.IAsyncResult BeginGetLastError(string ticket, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("GetLastError", new object[] {
						ticket}, callback, asyncState);
		}
		
		public WelririxCoreWebServiceWebServiceResult EndGetLastError(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((WelririxCoreWebServiceWebServiceResult)(results[0]));
		}
		
		/// <summary>
		/// Has the same shape as GetLastError, differing only in the operation name and SOAP
		/// action.
		/// </summary>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://welririx.com/GetLastResult", RequestNamespace="http://welririx.com/", ResponseNamespace="http://welririx.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public WelririxCoreWebServiceWebServiceResult GetLastResult(string ticket) {
			object[] results = this.Invoke("GetLastResult", new object[] {
						ticket});
			return ((WelririxCoreWebServiceWebServiceResult)(results[0]));
		}
		
		public System.IAsyncResult BeginGetLastResult(string ticket, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("GetLastResult", new object[] {
						ticket}, callback, asyncState);
		}
		
		public WelririxCoreWebServiceWebServiceResult EndGetLastResult(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((WelririxCoreWebServiceWebServiceResult)(results[0]));
		}
	}

	/// <summary>
	/// Member names are serialized as text, so renaming or removing one breaks the mapping of
	/// replies that carry that severity.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(TypeName="Welririx.Core.ResultSeverity", Namespace="http://welririx.com/")]
	public enum WelririxCoreResultSeverity {
		Success,

		Info,

		Warning,

		UserError,

		Error,

		Fault,
	}

	/// <summary>
	/// Public fields let XmlSerializer fill each value from the reply element of the same name.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(TypeName="Welririx.Core.WebService.WebServiceResult", Namespace="http://welririx.com/")]
	public class WelririxCoreWebServiceWebServiceResult {
		public int Code;

		public System.DateTime Date;

		public WelririxCoreResultSeverity Severity;

		public string Message;

		public string Reference;
	}

	/// <summary>
	/// Describes one grid column. Each field is filled from the reply by matching element name, and
	/// fields absent from the reply keep their defaults.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(TypeName="Welririx.AssetManagement.AssetValuation.wsGridColumn", Namespace="http://welririx.com/")]
	public class WelririxAssetManagementAssetValuationwsGridColumn {
		public string ID;

		public string DisplayAs;

		public string DisplayName;

		public string Bind;

		public bool HideAlways;

		public bool ConvertNullRecs;

		public WelririxUIWebControlsDataType DataType;

		public string DefaultValue;

		public string SortAs;

		public bool IsUnique;

		public int ZoomAccessID;

		public string EditMoniker;

		public string EditMethod;

		public string Moniker;

		public bool ReadOnly;

		public bool CanUpdate;

		public bool Required;

		public int DecimalPlaces;

		public bool UseHTMLEditor;

		public string Mask;

		public int MaxSize;

		public bool HasPopup;

		public string PopupRule;

		public bool PopupOnly;

		public string FormatDef;

		public int ViewAccessID;
	}

	/// <summary>
	/// Values travel as their names, which must match the server's
	/// Welririx.UI.Web.Controls.DataType members.
	/// </summary>
	[System.Xml.Serialization.XmlTypeAttribute(TypeName="Welririx.UI.Web.Controls.DataType", Namespace="http://welririx.com/")]
	public enum WelririxUIWebControlsDataType {
		Int,

		Double,

		Decimal,

		String,

		Float,

		Short,

		Timestamp,

		Boolean,

		Enumerated,
	}
}
