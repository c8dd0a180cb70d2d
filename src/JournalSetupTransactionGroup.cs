/*
 * Stores transaction group names in a fixed-size array and, for each group, a fixed-size row of
 * transaction type names, together with a selected group and type. The constructor fixes both
 * capacities. AddTransactionGroup appends group names in order, and AddTransactionType fills a
 * group's row, which needs that group already added because the string indexer returns -1 for
 * unknown names. ParseTreeNode sets the selection from a node ID, and TotalTransactionTypesInGroup
 * and GetTransactionType resolve that selection through the string indexer.
 */
using System;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.AssetValuation 
{
	public class JournalSetupTransactionGroup 
	{
		#region Constructor
		/// <summary>
		/// Every slot starts as null, and the group append position starts at 0.
		/// </summary>
		public JournalSetupTransactionGroup(int p_TotalTranGroup, int p_TotalTranType) 
		{
			m_TotalTransactionGroups = p_TotalTranGroup;
			m_TotalTransactionTypes = p_TotalTranType;
			m_TransactionGroupIndex = 0;

			m_ArrTransactionGroupName = new string[p_TotalTranGroup];
			m_ArrTransactionType = new string[p_TotalTranGroup, p_TotalTranType];

			m_SelectedTransactionGroup = string.Empty;
			m_SelectedTransactionType = string.Empty;
		}
		#endregion Constructor

		#region Class Attributes
		private string[] m_ArrTransactionGroupName;
		private string[,] m_ArrTransactionType;
		private int m_TotalTransactionGroups;
		private int m_TotalTransactionTypes;
		private string m_SelectedTransactionGroup;
		private string m_SelectedTransactionType;
		private int m_TransactionGroupIndex;
		#endregion Object Attributes
		
		#region Class Properties
		public int TotalTransactionGroups 
		{
			get { return m_TotalTransactionGroups; }
		}
		public int TotalTransactionTypesInGroup 
		{
			get 
			{
				int count = 0;
				if (!m_SelectedTransactionGroup.Equals(string.Empty)) 
				{
					int groupIndex = this[m_SelectedTransactionGroup];
					for (int i = 0; i < m_TotalTransactionTypes; i++) 
					{
						// Types are counted from index 0 up to the first null, so a group's types
						// must fill its row without gaps.
						if (m_ArrTransactionType[groupIndex, i] == null)
							break;
						count++;
					}
				}
				return count;
			}
		}
		public string SelectedTransactionGroup 
		{
			get { return m_SelectedTransactionGroup; }
			set { m_SelectedTransactionGroup = value; }
		}
		public string SelectedTransactionType 
		{
			get { return m_SelectedTransactionType; }
			set { m_SelectedTransactionType = value; }
		}
		#endregion Class Properties

        #region Indexer
		public string this[int p_Index] 
		{
			get { return m_ArrTransactionGroupName[p_Index]; }
		}
		/// <summary>
		/// Linear search for the first slot with an equal name; returns -1 when absent, and with
		/// duplicate names the first one wins.
		/// </summary>
		public int this[string p_TransactionGroup] 
		{
			get 
			{
				int index = -1;
				for (int i = 0; i < m_TotalTransactionGroups; i++) 
				{
					if (m_ArrTransactionGroupName[i] != null && m_ArrTransactionGroupName[i].Equals(p_TransactionGroup)) 
					{
						index = i;
						break;
					}
				}
				return index;
			}
		}
		#endregion
		
		#region Public Functions
		/// <summary>
		/// Returns empty when the selected group is not found or the index is negative, and null
		/// for a slot that was never filled.
		/// </summary>
		public string GetTransactionType(int p_TransactionTypeIndex) 
		{
			string strTransType = string.Empty;
			int groupIndex = this[m_SelectedTransactionGroup];

			if (groupIndex >= 0 && p_TransactionTypeIndex >= 0)
				strTransType = m_ArrTransactionType[groupIndex, p_TransactionTypeIndex];

			return strTransType;
		}
		/// <summary>
		/// A non-empty name goes into the next free slot. More calls than the constructor's group
		/// count run past the array and throw IndexOutOfRangeException.
		/// </summary>
		public Result AddTransactionGroup(string p_TransactionGroup) 
		{
			Result result = Result.Success;

			if (!p_TransactionGroup.Equals(string.Empty)) 
			{
				m_ArrTransactionGroupName[m_TransactionGroupIndex] = p_TransactionGroup;
				m_TransactionGroupIndex++;
			}
			else 
			{
				result += new Result(this, 6894002L, 
									 ResultSeverity.Error,
									 "Unable to add Transaction Group.");
			}

			return result;
		}
		/// <summary>
		/// Splits at the first hyphen: "SALE-DISPOSAL" gives group "SALE" and type "DISPOSAL",
		/// "A-B-C" gives "A" and "B-C", and "SALE" gives type empty.
		/// </summary>
		public Result ParseTreeNode(string p_SelectedNodeId) 
		{
			Result result = Result.Success;

			if (p_SelectedNodeId.Length > 0) 
			{
				int separator = p_SelectedNodeId.IndexOf("-");
				if (separator != -1) 
				{
					m_SelectedTransactionGroup = p_SelectedNodeId.Substring(0, separator);
					m_SelectedTransactionType = p_SelectedNodeId.Substring(separator + 1);
				}
				else 
				{
					m_SelectedTransactionGroup = p_SelectedNodeId;
					m_SelectedTransactionType = string.Empty;
				}
			}
			else 
			{
				result += new Result(this, 6894002L,	
									 ResultSeverity.Error,
									 "Unable to retrieve Transaction Group.");
			}

			return result;
		}
		/// <summary>
		/// Each call writes from index 0, overwriting the group's earlier types. A group not yet
		/// added yields index -1, which throws IndexOutOfRangeException.
		/// </summary>
		public Result AddTransactionType(string p_TransactionGroup, params string[] p_TransactionTypes) 
		{
			Result result = Result.Success;

			if (p_TransactionTypes.Length > 0 && !p_TransactionGroup.Equals(string.Empty)) 
			{
				int index = 0;
				foreach (string item in p_TransactionTypes) 
				{
					int groupIndex = this[p_TransactionGroup];
					m_ArrTransactionType[groupIndex, index] = item;
					index++;
				}
			}
			else 
			{
				result += new Result(this, 6894003L,	
									 ResultSeverity.Error,
									 "Unable to add Transaction Types."); 
			}

			return result;
		}
		#endregion Public Methods
	}
}
