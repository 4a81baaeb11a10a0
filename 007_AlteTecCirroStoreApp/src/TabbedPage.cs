using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlteTec.CirroStore.App
{
	/// <summary>
	/// A page that shows one of its inner pages at a time, chosen with a column of buttons that
	/// behave as the main window's two tabs do. Each button's Tag holds its page.
	/// </summary>
	public class TabbedPage : EditablePage
	{
		private static readonly Color OnColour = Color.FromArgb(33, 33, 33);
		private static readonly Color OverColour = Color.FromArgb(33, 33, 33);
		private static readonly Color OffColour = Color.FromArgb(66, 66, 66);
		private static readonly Color OnBackColour = Color.FromArgb(249, 252, 245);

		private EditablePage currentPage;
		private Button currentButton;

		/// <summary>
		/// Called once the designer code has run: the first button's page is shown and the others
		/// are hidden.
		/// </summary>
		protected void InitializeTabs(params Button[] buttons)
		{
			foreach (Button button in buttons)
			{
				button.ForeColor = OffColour;
				(button.Tag as EditablePage).Visible = false;
			}
			currentButton = buttons[0];
			currentPage = currentButton.Tag as EditablePage;
			currentButton.ForeColor = OnColour;
			currentButton.BackColor = OnBackColour;
			currentPage.Visible = true;
		}

		/// <summary>
		/// Shows the inner page whose PageName is inner. An unknown name is ignored.
		/// </summary>
		public void NavigateTo(string inner)
		{
			foreach (Control control in Controls)
			{
				Button button = control as Button;
				if (button != null && button.Tag is EditablePage && (button.Tag as EditablePage).PageName == inner)
				{
					ShowTab(button);
					return;
				}
			}
		}

		public override void EnterPage()
		{
			base.EnterPage();
			currentPage.EnterPage();
		}

		public override void RefreshPage()
		{
			base.RefreshPage();
			currentPage.RefreshPage();
		}

		public override bool TryExitPage()
		{
			return currentPage.TryExitPage();
		}

		protected void button_MouseEnter(object sender, EventArgs e)
		{
			Button button = sender as Button;
			button.ForeColor = (button == currentButton) ? OnColour : OverColour;
		}

		protected void button_MouseLeave(object sender, EventArgs e)
		{
			Button button = sender as Button;
			button.ForeColor = (button == currentButton) ? OnColour : OffColour;
		}

		protected void button_Click(object sender, EventArgs e)
		{
			ShowTab(sender as Button);
		}

		private void ShowTab(Button button)
		{
			EditablePage page = button.Tag as EditablePage;

			// Clicking the shown page's button does nothing and does not ask the page to exit.
			if (page == currentPage)
				return;

			// The shown page can refuse to be left, and then nothing changes.
			if (!currentPage.TryExitPage())
				return;

			currentButton.ForeColor = OffColour;
			currentButton.BackColor = Color.Transparent;
			currentPage.Visible = false;

			currentPage = page;
			currentButton = button;

			currentButton.ForeColor = OnColour;
			currentButton.BackColor = OnBackColour;
			currentPage.Visible = true;

			// A hidden page enters its shown inner page when it is entered itself, so a switch
			// made while this page is hidden (the main window's tab refused to change) waits.
			if (Visible)
				currentPage.EnterPage();
		}
	}
}
