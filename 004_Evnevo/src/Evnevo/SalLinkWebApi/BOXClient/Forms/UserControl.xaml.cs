/*
 * WPF user control, hosted in ProgressForm through an ElementHost, that forwards IsIndeterminate,
 * Minimum, Maximum and Value to its inner progressBar1 so Windows Forms code can drive the bar
 * through plain properties.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evnevo.SalLinkWebApi.BOXClient.Forms
{
    /// <summary>
    /// ScaleControl.xaml の相互作用ロジック
    /// wpf user controlはソースが下に下にクラスコンポーネントが上に書いてある
    /// 上はコンポーネントの定義が自動で記述されるので、
    /// コードを書く時は一番下から書く。上に書いてあるとソースが見づらく
    /// コード補助が使えなくなる
    /// </summary>
    public partial class ScaleControl : UserControl
    {
        /// <summary>
        /// WPFのユーザーコントロールは、XAMLのウィンドウ属性（VisualStudioでの画面デザインした部品）と、
        /// 動作を記述するクラスファイルの2ファイルが一対で作られる。
        /// XAMLにつくったコンポーネントの動作を記述するクラスファイルでどうそう呼び出すか、をここで記述する。
        /// </summary>
        public ScaleControl()
        {
            // Builds the XAML-declared elements, including progressBar1. Every property below
            // reads or writes through that field, so this has to run first.
            InitializeComponent();　//XAMLの属性ファイル
        }//ユーザーコントロールコンストラクタ

        public bool IsIndeterminate
        {
            get { return this.progressBar1.IsIndeterminate; }
            set { this.progressBar1.IsIndeterminate = value; }
        }

        public double Minimum
        {
            get { return this.progressBar1.Minimum; }
            set { this.progressBar1.Minimum = value; }
        }

        public double Maximum
        {
            get { return this.progressBar1.Maximum; }
            set { this.progressBar1.Maximum = value; }
        }

        public double Value
        {
            get { return this.progressBar1.Value; }
            set { this.progressBar1.Value = value; }
        }

    }//ユーザーコントロールクラス
}//名前空間
