using System.Windows.Forms;

namespace AlteTec.CirroStore.App
{
    /// <summary>Base class for pages with input controls.</summary>
    public class EditablePage : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Checks for unsaved changes on the page and returns true when the page is okay to exit
        /// or false when the user shoud stay on the current page.
        /// </summary>
        /// <returns>A boolean indicating whether we can leave the page.</returns>
        public virtual bool TryExitPage()
        {
            // Defaults to true so a page with no unsaved changes exits without any prompt.
            bool continueExiting = true;

            if (HasUnsavedChanges())
            {
                DialogResult q = MessageBox.Show(
                    "You have unsaved changes.\n\n"
                    + "\tClick 'Yes' to save changes. \n"
                    + "\tClick 'No' to discard changes. \n"
                    + "\tClick 'Cancel' to stay on the current page.",
                    "Warning: Unsaved Changes", MessageBoxButtons.YesNoCancel);

                // Any result other than Yes, No or Cancel leaves continueExiting true; with
                // YesNoCancel buttons, closing the dialog counts as Cancel.
                switch (q)
                {
                    case DialogResult.Yes:
                        // A failed or refused save keeps the user on the page, so invalid input is
                        // not lost by leaving.
                        continueExiting = TrySaveChanges();
                        break;
                    case DialogResult.No:
                        continueExiting = true;
                        break;
                    case DialogResult.Cancel:
                        continueExiting = false;
                        break;
                }
            }

            return continueExiting;
        }

        /// <summary>
        /// Returns the name of the page.
        /// </summary>
        public virtual string PageName { get { return "Main"; } }

        /// <summary>Prompts the page to refresh everything.</summary>
        public virtual void EnterPage()
        {
        }

        /// <summary>Prompts the page to refresh everything.</summary>
        public virtual void RefreshPage()
        {
        }

        /// <summary>Checks the input controls and saves any changes if valid.</summary>
        protected virtual bool TrySaveChanges()
        {
            // Reports success so that Yes lets the user leave when a page has nothing to save.
            return true;
        }

        /// <summary>Checks the input controls to see if the user has made changes.</summary>
        protected virtual bool HasUnsavedChanges()
        {
            // The base page never reports changes, so TryExitPage shows no prompt unless a page
            // overrides this.
            return false;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // EditablePage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "EditablePage";
            this.ResumeLayout(false);
        }
    }
}
