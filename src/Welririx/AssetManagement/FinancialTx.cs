// The parts of the typed data set FinancialTx that its designer fragment (FinancialTx.designer.cs) uses and does
// not hold: the row-change event classes its delegates name, and the members of PhoneDataTable its lines read.
// The fragment holds no row types but Phone's, so the other event classes carry the DataRowAction alone.
using System;
using System.Data;
using System.Diagnostics;

namespace Welririx.AssetManagement
{
	public partial class FinancialTx
	{
		public partial class PhoneDataTable
		{
			/// <summary>
			/// Seven column fields of the Phone table. Only the first has an accessor here,
			/// Telephone1Column. As reference-type fields, each is null until something assigns it.
			/// </summary>
			private DataColumn columnTelephone1;
			private DataColumn columnTelephone2;
			private DataColumn columnTelephone3;
			private DataColumn columnTelephone4;
			private DataColumn columnTelephone5;
			private DataColumn columnTelephone6;
			private DataColumn columnTelephone7;

			// The handlers behind the PhoneRowChanged, PhoneRowChanging, PhoneRowDeleted and PhoneRowDeleting accessors.
			private PhoneRowChangeEventHandler phoneRowChanged;
			private PhoneRowChangeEventHandler phoneRowChanging;
			private PhoneRowChangeEventHandler phoneRowDeleted;
			private PhoneRowChangeEventHandler phoneRowDeleting;

			/// <summary>
			/// Names the table Phone before InitClass runs, so InitClass already sees the name. A
			/// DataSet's Tables collection also finds the table under that name.
			/// </summary>
			public PhoneDataTable()
			{
				this.TableName = "Phone";
				this.InitClass();
			}

			/// <summary>
			/// Internal, so only code in the same assembly reads it. It returns null while
			/// columnTelephone1 is unassigned.
			/// </summary>
			internal DataColumn Telephone1Column
			{
				get { return this.columnTelephone1; }
			}
		}

		/// <summary>
		/// Carries only the DataRowAction it was built with, read back through Action. Unlike
		/// DataRowChangeEventArgs, it holds no row, so a handler learns what happened but not to
		/// which row. DebuggerStepThrough makes the debugger step over its constructor and getter.
		/// </summary>
		[DebuggerStepThrough]
		public class ABWTransactionRowChangeEvent : EventArgs
		{
			private DataRowAction eventAction;

			/// <summary>
			/// The action is fixed here; there is no setter, so a handler cannot change what the
			/// event reports.
			/// </summary>
			public ABWTransactionRowChangeEvent(DataRowAction action)
			{
				this.eventAction = action;
			}

			/// <summary>
			/// DataRowAction is a flags enum, so this can hold a combined value such as
			/// ChangeCurrentAndOriginal as well as Add, Change or Delete.
			/// </summary>
			public DataRowAction Action
			{
				get { return this.eventAction; }
			}
		}

		[DebuggerStepThrough]
		public class AddressInfoRowChangeEvent : EventArgs
		{
			private DataRowAction eventAction;

			public AddressInfoRowChangeEvent(DataRowAction action)
			{
				this.eventAction = action;
			}

			public DataRowAction Action
			{
				get { return this.eventAction; }
			}
		}

		/// <summary>
		/// Derives from EventArgs directly, not from DataRowChangeEventArgs, so a handler typed for
		/// the latter cannot take it.
		/// </summary>
		[DebuggerStepThrough]
		public class AmountsRowChangeEvent : EventArgs
		{
			private DataRowAction eventAction;

			public AmountsRowChangeEvent(DataRowAction action)
			{
				this.eventAction = action;
			}

			public DataRowAction Action
			{
				get { return this.eventAction; }
			}
		}

		[DebuggerStepThrough]
		public class ApArBaseInfoRowChangeEvent : EventArgs
		{
			private DataRowAction eventAction;

			public ApArBaseInfoRowChangeEvent(DataRowAction action)
			{
				this.eventAction = action;
			}

			public DataRowAction Action
			{
				get { return this.eventAction; }
			}
		}

		[DebuggerStepThrough]
		public class ApArInfoRowChangeEvent : EventArgs
		{
			private DataRowAction eventAction;

			public ApArInfoRowChangeEvent(DataRowAction action)
			{
				this.eventAction = action;
			}

			public DataRowAction Action
			{
				get { return this.eventAction; }
			}
		}

		/// <summary>
		/// The constructor does not check the action, so any DataRowAction value, Nothing included,
		/// is stored as given.
		/// </summary>
		[DebuggerStepThrough]
		public class BespokeRowChangeEvent : EventArgs
		{
			private DataRowAction eventAction;

			public BespokeRowChangeEvent(DataRowAction action)
			{
				this.eventAction = action;
			}

			public DataRowAction Action
			{
				get { return this.eventAction; }
			}
		}

		[DebuggerStepThrough]
		public class DeliveryInfoRowChangeEvent : EventArgs
		{
			private DataRowAction eventAction;

			public DeliveryInfoRowChangeEvent(DataRowAction action)
			{
				this.eventAction = action;
			}

			public DataRowAction Action
			{
				get { return this.eventAction; }
			}
		}

		[DebuggerStepThrough]
		public class DeliveryRowChangeEvent : EventArgs
		{
			private DataRowAction eventAction;

			public DeliveryRowChangeEvent(DataRowAction action)
			{
				this.eventAction = action;
			}

			public DataRowAction Action
			{
				get { return this.eventAction; }
			}
		}

		/// <summary>
		/// The field is private and assigned only in the constructor, so one instance reports the
		/// same action to every handler it reaches.
		/// </summary>
		[DebuggerStepThrough]
		public class GLAnalysisRowChangeEvent : EventArgs
		{
			private DataRowAction eventAction;

			public GLAnalysisRowChangeEvent(DataRowAction action)
			{
				this.eventAction = action;
			}

			public DataRowAction Action
			{
				get { return this.eventAction; }
			}
		}

		[DebuggerStepThrough]
		public class InternetInfoRowChangeEvent : EventArgs
		{
			private DataRowAction eventAction;

			public InternetInfoRowChangeEvent(DataRowAction action)
			{
				this.eventAction = action;
			}

			public DataRowAction Action
			{
				get { return this.eventAction; }
			}
		}

		[DebuggerStepThrough]
		public class InvoiceInfoRowChangeEvent : EventArgs
		{
			private DataRowAction eventAction;

			public InvoiceInfoRowChangeEvent(DataRowAction action)
			{
				this.eventAction = action;
			}

			public DataRowAction Action
			{
				get { return this.eventAction; }
			}
		}

		/// <summary>
		/// Like the classes above, it keeps a single field and exposes it through a read-only
		/// property.
		/// </summary>
		[DebuggerStepThrough]
		public class OrderSummaryRowChangeEvent : EventArgs
		{
			private DataRowAction eventAction;

			public OrderSummaryRowChangeEvent(DataRowAction action)
			{
				this.eventAction = action;
			}

			public DataRowAction Action
			{
				get { return this.eventAction; }
			}
		}

		[DebuggerStepThrough]
		public class ProductSpecificationRowChangeEvent : EventArgs
		{
			private DataRowAction eventAction;

			public ProductSpecificationRowChangeEvent(DataRowAction action)
			{
				this.eventAction = action;
			}

			public DataRowAction Action
			{
				get { return this.eventAction; }
			}
		}

		[DebuggerStepThrough]
		public class ReferenceCodeRowChangeEvent : EventArgs
		{
			private DataRowAction eventAction;

			public ReferenceCodeRowChangeEvent(DataRowAction action)
			{
				this.eventAction = action;
			}

			public DataRowAction Action
			{
				get { return this.eventAction; }
			}
		}

		/// <summary>
		/// Holds no row and no table, so it cannot tell which Relation row changed.
		/// </summary>
		[DebuggerStepThrough]
		public class RelationRowChangeEvent : EventArgs
		{
			private DataRowAction eventAction;

			public RelationRowChangeEvent(DataRowAction action)
			{
				this.eventAction = action;
			}

			public DataRowAction Action
			{
				get { return this.eventAction; }
			}
		}

		[DebuggerStepThrough]
		public class SundryInfoRowChangeEvent : EventArgs
		{
			private DataRowAction eventAction;

			public SundryInfoRowChangeEvent(DataRowAction action)
			{
				this.eventAction = action;
			}

			public DataRowAction Action
			{
				get { return this.eventAction; }
			}
		}

		[DebuggerStepThrough]
		public class TaxTransInfoRowChangeEvent : EventArgs
		{
			private DataRowAction eventAction;

			public TaxTransInfoRowChangeEvent(DataRowAction action)
			{
				this.eventAction = action;
			}

			public DataRowAction Action
			{
				get { return this.eventAction; }
			}
		}

		/// <summary>
		/// Its Action is set once, when the event object is built, like every other row-change
		/// event here.
		/// </summary>
		[DebuggerStepThrough]
		public class TransactionRowChangeEvent : EventArgs
		{
			private DataRowAction eventAction;

			public TransactionRowChangeEvent(DataRowAction action)
			{
				this.eventAction = action;
			}

			public DataRowAction Action
			{
				get { return this.eventAction; }
			}
		}

		/// <summary>
		/// Nothing in this document raises this event; it only gives its delegate a typed argument.
		/// </summary>
		[DebuggerStepThrough]
		public class VoucherRowChangeEvent : EventArgs
		{
			private DataRowAction eventAction;

			public VoucherRowChangeEvent(DataRowAction action)
			{
				this.eventAction = action;
			}

			public DataRowAction Action
			{
				get { return this.eventAction; }
			}
		}
	}
}
