/*
 * Describes one wizard page: its title, hosted control and image, whether Back and Next show, and
 * the Next button's caption, which defaults to "Next".
 */
using System.Drawing;
using System.Windows.Forms;

namespace WelleRix.Plugins.LabTech.Contracts.Data
{
    public class WizardView
    {
        public WizardView()
        {
            this.NextText = "Next";
        }

        public string Title { get; set; }

        public bool BackVisible { get; set; }

        public bool NextVisible { get; set; }

        public string NextText { get; set; }

        public Control Control { get; set; }

        public Bitmap Image { get; set; }
    }
}
