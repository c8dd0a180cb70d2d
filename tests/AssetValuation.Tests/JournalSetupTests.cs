/*
 * Exercises the journal setup screens: the transaction-group tree, the popup that picks debit and
 * credit budget-number formulas, and the formula grids that add, edit and delete CORE.EVENTHANDLER
 * rows. The constructor resets CORE.EVENTHANDLER with identities restarted. The two
 * BudgetNumberFormula handlers owned by the journal setup therefore get keys 1 and 2, and the
 * revaluation formula gets key 3. StoredSetup stores a Depreciation/Straight Line setup using keys
 * 1 and 2. OpenAt and Pick replay, in order, the clicks the screens need before a test acts.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Xunit;

namespace AssetValuation.Tests
{
	public class JournalSetupTests : HostTest
	{
		const string NS = "Welririx.AssetManagement.AssetValuation.";

		public JournalSetupTests()
		{
			// CORE.EVENTHANDLER lies outside the emptied schema; RESTART IDENTITY makes the
			// handler keys inserted below predictable.
			Sql("TRUNCATE CORE.EVENTHANDLER RESTART IDENTITY");
			// @p0 is the journal setup owner and @p1 the asset valuation owner. The doubled quotes
			// store the code as '6100-' + BookID.
			Sql(@"INSERT INTO CORE.EVENTHANDLER (OWNER, EVENTNAME, DISPNAME, CODE) VALUES (@p0, 'BudgetNumberFormula', 'Expense', '''6100-'' + BookID'),
				(@p0, 'BudgetNumberFormula', 'Accumulated', '''1900-'' + BookID'), (@p1, 'RevaluationFormula', 'Uplift', 'WrittenDownValue * 1.05')",
				NS + "AssetValuationJournalSetup", NS + "AssetValuation");
		}

		void StoredSetup()
		{
			Sql("INSERT INTO ASSETMANAGEMENT_ASSETVALUATION.ASSVALJRNLSETUP (TRANGROUP, TRANTYPE, DRFORMULA, CRFORMULA) VALUES ('Depreciation', 'Straight Line', 1, 2)");
		}

		/// <summary>Opens the journal setup, expands Depreciation and acts on the node.</summary>
		void OpenAt(string node)
		{
			Ok(Host.Open(NS + "ManageJournalSetupApplet"));
			// The group node has to be set and expanded before its type nodes can be selected. A
			// type node's id joins the group and the type with a hyphen.
			Ok(Host.Set("trTransGroupsTree", "Depreciation"));
			Ok(Host.Rule("OnExpandNode"));
			Ok(Host.Set("trTransGroupsTree", node));
		}

		/// <summary>Picks a row of the formula grid for the popup's debit or credit box.</summary>
		void Pick(string box, int row)
		{
			// The rule on the box's BillingBgtNo opens the formula grid. Selecting a 1-based row
			// and then OnNavSelect closes the grid with that formula.
			Ok(Host.Rule(box + "!BillingBgtNo"));
			Host.Select("CalcGrid", row);
			Ok(Host.Rule("OnNavSelect"));
		}

		long Handlers(string where)
		{
			// Reads CORE.EVENTHANDLER directly, because Count only queries the valuation schema.
			return Convert.ToInt64(Host.User.GetProvider().Scalar("SELECT COUNT(*) FROM CORE.EVENTHANDLER WHERE " + where, null));
		}

		[Fact]
		public void TheTreeShowsTheTypesOfAGroupOnceAndATypesFormulas()
		{
			StoredSetup();
			OpenAt("Depreciation");
			Ok(Host.Rule("OnExpandNode"));
			// Expanding Depreciation is expected to give exactly five Modify lines. The type with
			// a stored setup must not add a second node.
			Assert.Equal(5, Regex.Matches(Host.Show(), "Modify: rule ShowModifyWindow").Count);
			Ok(Host.Set("trTransGroupsTree", "Depreciation-Straight Line"));
			Ok(Host.Rule("OnSelectNode"));
			// The detail shows the group and type upper-cased, and each formula by its display
			// name rather than its key.
			Assert.Equal("DEPRECIATION - STRAIGHT LINE", Value("ebTranGroupType"));
			Assert.Equal("Expense", Value("ebDebitBudgetNo"));
			Assert.Equal("Accumulated", Value("ebCreditBudgetNo"));
		}

		[Fact]
		public void ModifyCreatesTheSetupWithThePickedFormulas()
		{
			OpenAt("Depreciation-None");
			Ok(Host.Rule("ShowModifyWindow"));
			Pick("ebDebitBudgetNo", 1);
			Pick("ebCreditBudgetNo", 2);
			Ok(Host.Rule("DefaultSaveRule"));
			// Rows 1 and 2 of the grid are handlers 1 and 2, so picking them stores DRFORMULA 1
			// and CRFORMULA 2.
			Assert.Equal(1, Count("ASSVALJRNLSETUP", "TRANGROUP = 'Depreciation' AND TRANTYPE = 'None' AND DRFORMULA = 1 AND CRFORMULA = 2"));
			Assert.Equal("/JournalSetup/ManageJournalSetup.aspx", View);
			Assert.Equal("Expense", Value("ebDebitBudgetNo"));
		}

		[Fact]
		public void ModifyUpdatesAnExistingSetup()
		{
			StoredSetup();
			OpenAt("Depreciation-Straight Line");
			Ok(Host.Rule("ShowModifyWindow"));
			Assert.Equal("Accumulated", Value("ebCreditBudgetNo"));
			Pick("ebCreditBudgetNo", 1);
			Ok(Host.Rule("DefaultSaveRule"));
			// Still one setup row: the save updated the stored setup rather than adding a new one.
			Assert.Equal(1, Count("ASSVALJRNLSETUP"));
			Assert.Equal(1, Count("ASSVALJRNLSETUP", "DRFORMULA = 1 AND CRFORMULA = 1"));
		}

		[Fact]
		public void APickWithoutAValidKeyIsRefused()
		{
			Ok(Host.Open(NS + "JournalSetupTransBgtNumbersPopupApplet", "Depreciation", "Straight Line"));
			Ok(Host.Rule("ebDebitBudgetNo!BillingBgtNo"));
			Grid picked = new Grid();
			// A selected row keyed 1.5 is not an integer handler key. Closing the modal with it
			// returns the code asserted below instead of success.
			picked.State.Rows.Add(new GridState.GridRow(picked.State) { Key = "1.5", Selected = true });
			Assert.Equal(6894000L, Host.Top.Applet.CloseModalView(picked.State).Code);
		}

		[Fact]
		public void AGroupNodeShowsTheBlankDetail()
		{
			OpenAt("Depreciation-Straight Line");
			Ok(Host.Rule("OnSelectNode"));
			Ok(Host.Set("trTransGroupsTree", "Depreciation"));
			Ok(Host.Rule("OnSelectNode"));
			// A group node shows the blank detail, which has no type box.
			Assert.Null(Host.Top.View.Find("ebTranGroupType"));
		}

		[Fact]
		public void TheBudgetNumberGridAddsAndDeletesFormulas()
		{
			Ok(Host.Open(NS + "JournalSetupBudgetNumbersGridApplet", NS + "AssetValuationJournalSetup", "BudgetNumberFormula", "Formula Popup", 0, 0, 0));
			Ok(Host.Rule("CodeNewCalculation"));
			Host.Set("ebName", "Plant");
			Host.Set("ebCode", "'6200-' + BookID");
			Ok(Host.Rule("Save"));
			Grid grid = (Grid)Host.Top.View.Find("CalcGrid");
			// The new formula is listed after the two seeded ones, so it is row 3 for the delete
			// that follows.
			Assert.Equal(new object[] { "Expense", "Accumulated", "Plant" }, grid.State.Rows.Select(r => r.Cells["dispName"].Value));
			Host.Select("CalcGrid", 3);
			Ok(Host.Rule("OnDeleteCalculation"));
			// Deleting row 3 leaves only the two seeded budget-number formulas.
			Assert.Equal(2, Handlers("EVENTNAME = 'BudgetNumberFormula'"));
		}

		[Fact]
		public void TheFormulaGridsOpenWithoutAccessIDs()
		{
			Ok(Host.Open(NS + "RevaluationFormulaPopupApplet", NS + "AssetValuation", "RevaluationFormula"));
			// Opened without the trailing arguments, each grid still lists its owner's handlers:
			// one revaluation formula here, and two budget-number formulas below.
			Assert.Single(((Grid)Host.Top.View.Find("CalcGrid")).State.Rows);
			Ok(Host.Open(NS + "JournalSetupBudgetNumbersGridApplet", NS + "AssetValuationJournalSetup", "BudgetNumberFormula", "Formula Popup"));
			Assert.Equal(2, ((Grid)Host.Top.View.Find("CalcGrid")).State.Rows.Count);
		}

		[Fact]
		public void TheRevaluationFormulaPopupEditsAndDeletesFormulas()
		{
			Ok(Host.Open(NS + "RevaluationFormulaPopupApplet", true, NS + "AssetValuation", "RevaluationFormula", -1, "Formula Popup", 0, 0, 0));
			Assert.Single(((Grid)Host.Top.View.Find("CalcGrid")).State.Rows);
			// Handler 3 is the Uplift formula. Editing it by key and then saving rewrites its
			// stored code.
			Ok(Host.Rule("OnEditCalculation", "3"));
			Host.Set("ebCode", "WrittenDownValue * 1.1");
			Ok(Host.Rule("Save"));
			Assert.Equal(1, Handlers("CODE = 'WrittenDownValue * 1.1'"));
			Host.Select("CalcGrid", 1);
			Ok(Host.Rule("OnDeleteCalculation"));
			Assert.Equal(0, Handlers("EVENTNAME = 'RevaluationFormula'"));
		}
	}
}
