using System.Windows;
using torberix.Biz;

namespace torberix
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow(string uid)
        {
            InitializeComponent();
            lstNotice.ItemsSource = new NoticeBiz().GetList();
            tabMyBook.Content = new MyBook(uid);
        }
    }
}
