using System.Windows;
using System.Windows.Controls;

namespace Evnevo.INVWebApi.Client.Forms
{
    /// <summary>
    /// ScaleControl の相互作用ロジック
    /// </summary>
    public partial class ScaleControl : UserControl
    {
        public ScaleControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// These properties forward to the inner WPF ProgressBar, so the WinForms side can drive it
        /// through the ElementHost.
        /// </summary>
        public bool IsIndeterminate
        {
            get { return progressBar1.IsIndeterminate; }
            set { progressBar1.IsIndeterminate = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating the minimum value for the range of values in the System.Windows.Controls.ProgressBar.
        /// </summary>
        public double Minimum
        {
            // Minimum and Maximum are doubles. ProgressForm compares them with int percentages.
            get{ return progressBar1.Minimum ; }
            set{ progressBar1.Minimum = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating the maximum value for the range of values  in the System.Windows.Controls.ProgressBar.
        /// </summary>
        public double Maximum
        {
            get { return progressBar1.Maximum; }
            set { progressBar1.Maximum = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating the current value in the System.Windows.Controls.ProgressBar.
        /// </summary>
        public double Value
        {
            get { return progressBar1.Value; }
            // WPF clamps Value to the range from Minimum to Maximum.
            set { progressBar1.Value = value; }
        }

    }

}
