#pragma warning disable 1591

namespace Welririx.AssetManagement {
    using System;
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class FinancialTx : global::System.Data.DataSet {
        
        public delegate void ABWTransactionRowChangeEventHandler(object sender, ABWTransactionRowChangeEvent e);
        
        public delegate void AddressInfoRowChangeEventHandler(object sender, AddressInfoRowChangeEvent e);
        
        public delegate void AmountsRowChangeEventHandler(object sender, AmountsRowChangeEvent e);
        
        public delegate void ApArBaseInfoRowChangeEventHandler(object sender, ApArBaseInfoRowChangeEvent e);
        
        public delegate void ApArInfoRowChangeEventHandler(object sender, ApArInfoRowChangeEvent e);
        
        public delegate void BespokeRowChangeEventHandler(object sender, BespokeRowChangeEvent e);
        
        public delegate void DeliveryInfoRowChangeEventHandler(object sender, DeliveryInfoRowChangeEvent e);
        
        public delegate void DeliveryRowChangeEventHandler(object sender, DeliveryRowChangeEvent e);
        
        public delegate void GLAnalysisRowChangeEventHandler(object sender, GLAnalysisRowChangeEvent e);
        
        public delegate void InternetInfoRowChangeEventHandler(object sender, InternetInfoRowChangeEvent e);
        
        public delegate void InvoiceInfoRowChangeEventHandler(object sender, InvoiceInfoRowChangeEvent e);
        
        public delegate void OrderSummaryRowChangeEventHandler(object sender, OrderSummaryRowChangeEvent e);
        
        public delegate void PhoneRowChangeEventHandler(object sender, PhoneRowChangeEvent e);
        
        public delegate void ProductSpecificationRowChangeEventHandler(object sender, ProductSpecificationRowChangeEvent e);

        public delegate void ReferenceCodeRowChangeEventHandler(object sender, ReferenceCodeRowChangeEvent e);
        
        public delegate void RelationRowChangeEventHandler(object sender, RelationRowChangeEvent e);
        
        public delegate void SundryInfoRowChangeEventHandler(object sender, SundryInfoRowChangeEvent e);

        public delegate void TaxTransInfoRowChangeEventHandler(object sender, TaxTransInfoRowChangeEvent e);
        
        public delegate void TransactionRowChangeEventHandler(object sender, TransactionRowChangeEvent e);
        
        public delegate void VoucherRowChangeEventHandler(object sender, VoucherRowChangeEvent e);
        
        public partial class PhoneDataTable : global::System.Data.DataTable, global::System.Collections.IEnumerable {

            internal global::System.Data.DataColumn Telephone2Column {
                get {
                    return this.columnTelephone2;
                }
            }
            
            internal global::System.Data.DataColumn Telephone3Column {
                get {
                    return this.columnTelephone3;
                }
            }
            
            internal global::System.Data.DataColumn Telephone4Column {
                get {
                    return this.columnTelephone4;
                }
            }
            
            internal global::System.Data.DataColumn Telephone5Column {
                get {
                    return this.columnTelephone5;
                }
            }
            
            internal global::System.Data.DataColumn Telephone6Column {
                get {
                    return this.columnTelephone6;
                }
            }
            
            internal global::System.Data.DataColumn Telephone7Column {
                get {
                    return this.columnTelephone7;
                }
            }
            
            public PhoneRow this[int index] {
                get {
                    return ((PhoneRow)(this.Rows[index]));
                }
            }
            
            public event PhoneRowChangeEventHandler PhoneRowChanged {
                add {
                    global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler check0;
                    global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler temp0 = this.phoneRowChanged;
                    do {
                        check0 = temp0;
                        global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler temp1 = ((global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler)(global::System.Delegate.Combine(check0, value)));
                        temp0 = global::System.Threading.Interlocked.CompareExchange(ref this.phoneRowChanged, temp1, check0);
                    }
                    while ((temp0 != check0));
                }
                remove {
                    global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler check0;
                    global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler temp0 = this.phoneRowChanged;
                    do {
                        check0 = temp0;
                        global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler temp1 = ((global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler)(global::System.Delegate.Remove(check0, value)));
                        temp0 = global::System.Threading.Interlocked.CompareExchange(ref this.phoneRowChanged, temp1, check0);
                    }
                    while ((temp0 != check0));
                }
            }
            
            public event PhoneRowChangeEventHandler PhoneRowDeleted {
                add {
                    global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler check0;
                    global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler temp0 = this.phoneRowDeleted;
                    do {
                        check0 = temp0;
                        global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler temp1 = ((global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler)(global::System.Delegate.Combine(check0, value)));
                        temp0 = global::System.Threading.Interlocked.CompareExchange(ref this.phoneRowDeleted, temp1, check0);
                    }
                    while ((temp0 != check0));
                }
                remove {
                    global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler check0;
                    global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler temp0 = this.phoneRowDeleted;
                    do {
                        check0 = temp0;
                        global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler temp1 = ((global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler)(global::System.Delegate.Remove(check0, value)));
                        temp0 = global::System.Threading.Interlocked.CompareExchange(ref this.phoneRowDeleted, temp1, check0);
                    }
                    while ((temp0 != check0));
                }
            }
            
            public event PhoneRowChangeEventHandler PhoneRowChanging {
                add {
                    global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler check0;
                    global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler temp0 = this.phoneRowChanging;
                    do {
                        check0 = temp0;
                        global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler temp1 = ((global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler)(global::System.Delegate.Combine(check0, value)));
                        temp0 = global::System.Threading.Interlocked.CompareExchange(ref this.phoneRowChanging, temp1, check0);
                    }
                    while ((temp0 != check0));
                }
                remove {
                    global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler check0;
                    global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler temp0 = this.phoneRowChanging;
                    do {
                        check0 = temp0;
                        global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler temp1 = ((global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler)(global::System.Delegate.Remove(check0, value)));
                        temp0 = global::System.Threading.Interlocked.CompareExchange(ref this.phoneRowChanging, temp1, check0);
                    }
                    while ((temp0 != check0));
                }
            }
            
            public event PhoneRowChangeEventHandler PhoneRowDeleting {
                add {
                    global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler check0;
                    global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler temp0 = this.phoneRowDeleting;
                    do {
                        check0 = temp0;
                        global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler temp1 = ((global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler)(global::System.Delegate.Combine(check0, value)));
                        temp0 = global::System.Threading.Interlocked.CompareExchange(ref this.phoneRowDeleting, temp1, check0);
                    }
                    while ((temp0 != check0));
                }
                remove {
                    global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler check0;
                    global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler temp0 = this.phoneRowDeleting;
                    do {
                        check0 = temp0;
                        global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler temp1 = ((global::Welririx.AssetManagement.FinancialTx.PhoneRowChangeEventHandler)(global::System.Delegate.Remove(check0, value)));
                        temp0 = global::System.Threading.Interlocked.CompareExchange(ref this.phoneRowDeleting, temp1, check0);
                    }
                    while ((temp0 != check0));
                }
            }
            
            public void AddPhoneRow(PhoneRow row) {
                this.Rows.Add(row);
            }
            
            public PhoneRow AddPhoneRow(string Telephone1, string Telephone2, string Telephone3, string Telephone4, string Telephone5, string Telephone6, string Telephone7) {
                PhoneRow rowPhoneRow = ((PhoneRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        Telephone1,
                        Telephone2,
                        Telephone3,
                        Telephone4,
                        Telephone5,
                        Telephone6,
                        Telephone7};
                rowPhoneRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowPhoneRow);
                return rowPhoneRow;
            }
            
            public global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }
            
            public override global::System.Data.DataTable Clone() {
                PhoneDataTable cln = ((PhoneDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            protected override global::System.Data.DataTable CreateInstance() {
                return new PhoneDataTable();
            }
            
            internal void InitVars() {
                this.columnTelephone1 = base.Columns["Telephone1"];
                this.columnTelephone2 = base.Columns["Telephone2"];
                this.columnTelephone3 = base.Columns["Telephone3"];
                this.columnTelephone4 = base.Columns["Telephone4"];
                this.columnTelephone5 = base.Columns["Telephone5"];
                this.columnTelephone6 = base.Columns["Telephone6"];
                this.columnTelephone7 = base.Columns["Telephone7"];
            }
            
            private void InitClass() {
                this.columnTelephone1 = new global::System.Data.DataColumn("Telephone1", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTelephone1);
                this.columnTelephone2 = new global::System.Data.DataColumn("Telephone2", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTelephone2);
                this.columnTelephone3 = new global::System.Data.DataColumn("Telephone3", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTelephone3);
                this.columnTelephone4 = new global::System.Data.DataColumn("Telephone4", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTelephone4);
                this.columnTelephone5 = new global::System.Data.DataColumn("Telephone5", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTelephone5);
                this.columnTelephone6 = new global::System.Data.DataColumn("Telephone6", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTelephone6);
                this.columnTelephone7 = new global::System.Data.DataColumn("Telephone7", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTelephone7);
                this.columnTelephone1.MaxLength = 35;
                this.columnTelephone2.MaxLength = 35;
                this.columnTelephone3.MaxLength = 35;
                this.columnTelephone4.MaxLength = 35;
                this.columnTelephone5.MaxLength = 35;
                this.columnTelephone6.MaxLength = 35;
                this.columnTelephone7.MaxLength = 35;
                this.Namespace = "http://www.agresso.com/schema/ABWSchemaLib/2005/05/13";
            }
            
            public PhoneRow NewPhoneRow() {
                return ((PhoneRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PhoneRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(PhoneRow);
            }
            
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.phoneRowChanged != null)) {
                    this.phoneRowChanged(this, new PhoneRowChangeEvent(((PhoneRow)(e.Row)), e.Action));
                }
            }
            
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.phoneRowChanging != null)) {
                    this.phoneRowChanging(this, new PhoneRowChangeEvent(((PhoneRow)(e.Row)), e.Action));
                }
            }
            
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.phoneRowDeleted != null)) {
                    this.phoneRowDeleted(this, new PhoneRowChangeEvent(((PhoneRow)(e.Row)), e.Action));
                }
            }
            
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.phoneRowDeleting != null)) {
                    this.phoneRowDeleting(this, new PhoneRowChangeEvent(((PhoneRow)(e.Row)), e.Action));
                }
            }
            
            public void RemovePhoneRow(PhoneRow row) {
                this.Rows.Remove(row);
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class PhoneRow : global::System.Data.DataRow {
            
            private PhoneDataTable tablePhone;
            
            internal PhoneRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePhone = ((PhoneDataTable)(this.Table));
            }
            
            public string Telephone1 {
                get {
                    try {
                        return ((string)(this[this.tablePhone.Telephone1Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePhone.Telephone1Column] = value;
                }
            }
            
            public string Telephone2 {
                get {
                    try {
                        return ((string)(this[this.tablePhone.Telephone2Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePhone.Telephone2Column] = value;
                }
            }
            
            public string Telephone3 {
                get {
                    try {
                        return ((string)(this[this.tablePhone.Telephone3Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePhone.Telephone3Column] = value;
                }
            }
            
            public string Telephone4 {
                get {
                    try {
                        return ((string)(this[this.tablePhone.Telephone4Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePhone.Telephone4Column] = value;
                }
            }
            
            public string Telephone5 {
                get {
                    try {
                        return ((string)(this[this.tablePhone.Telephone5Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePhone.Telephone5Column] = value;
                }
            }
            
            public string Telephone6 {
                get {
                    try {
                        return ((string)(this[this.tablePhone.Telephone6Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePhone.Telephone6Column] = value;
                }
            }
            
            public string Telephone7 {
                get {
                    try {
                        return ((string)(this[this.tablePhone.Telephone7Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePhone.Telephone7Column] = value;
                }
            }
            
            public bool IsTelephone1Null() {
                return this.IsNull(this.tablePhone.Telephone1Column);
            }
            
            public void SetTelephone1Null() {
                this[this.tablePhone.Telephone1Column] = global::System.Convert.DBNull;
            }
            
            public bool IsTelephone2Null() {
                return this.IsNull(this.tablePhone.Telephone2Column);
            }
            
            public void SetTelephone2Null() {
                this[this.tablePhone.Telephone2Column] = global::System.Convert.DBNull;
            }
            
            public bool IsTelephone3Null() {
                return this.IsNull(this.tablePhone.Telephone3Column);
            }
            
            public void SetTelephone3Null() {
                this[this.tablePhone.Telephone3Column] = global::System.Convert.DBNull;
            }
            
            public bool IsTelephone4Null() {
                return this.IsNull(this.tablePhone.Telephone4Column);
            }
            
            public void SetTelephone4Null() {
                this[this.tablePhone.Telephone4Column] = global::System.Convert.DBNull;
            }
            
            public bool IsTelephone5Null() {
                return this.IsNull(this.tablePhone.Telephone5Column);
            }
            
            public void SetTelephone5Null() {
                this[this.tablePhone.Telephone5Column] = global::System.Convert.DBNull;
            }
            
            public bool IsTelephone6Null() {
                return this.IsNull(this.tablePhone.Telephone6Column);
            }
            
            public void SetTelephone6Null() {
                this[this.tablePhone.Telephone6Column] = global::System.Convert.DBNull;
            }
            
            public bool IsTelephone7Null() {
                return this.IsNull(this.tablePhone.Telephone7Column);
            }
            
            public void SetTelephone7Null() {
                this[this.tablePhone.Telephone7Column] = global::System.Convert.DBNull;
            }
        }
        
        [global::System.Diagnostics.DebuggerStepThrough()]
        public class PhoneRowChangeEvent : global::System.EventArgs {
            
            private PhoneRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public PhoneRowChangeEvent(PhoneRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public PhoneRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
    }
}

#pragma warning restore 1591
