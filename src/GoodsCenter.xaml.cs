/*
 * Shows a book catalogue in a list with three filter combo boxes for grade, edition and subject,
 * all filled from a single GradeBiz.GetList result. The constructor loads the book list from
 * BookBiz.GetList with an empty argument. The search handler fetches that same list again and
 * keeps only the books whose ids match every combo that has a selection. Double-clicking a book's
 * image opens a GoodsDetail dialog built from that image's source.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using torberix.Model;
using torberix.Biz;
using torberix.Tool;
using System.Windows.Input;
using torberix.View;

namespace torberix
{
    public partial class GoodsCenter : UserControl
    {
        public GoodsCenter()
        {
            InitializeComponent();
            GradeBiz gradeBiz = new GradeBiz();
            GradeInfo gradeInfo = gradeBiz.GetList();
            cmbGrade.ItemsSource = gradeInfo.gradeList;
            // SelectedValue then yields the item's gid, which search_Click compares with each
            // book's bgrade_id; edition and subject follow the same pattern with eid and sid.
            cmbGrade.SelectedValuePath = "gid";
            cmbGrade.DisplayMemberPath = "gname";

            cmbEdition.ItemsSource = gradeInfo.editionList;
            cmbEdition.SelectedValuePath = "eid";
            cmbEdition.DisplayMemberPath = "ename";

            cmbSubject.ItemsSource = gradeInfo.subjectList;
            cmbSubject.SelectedValuePath = "sid";
            cmbSubject.DisplayMemberPath = "sname";

            BookBiz bc = new BookBiz();
            Lst.ItemsSource = bc.GetList("");


        }

        private void search_Click(object sender, RoutedEventArgs e)
        {
            BookBiz bc = new BookBiz();
            Lst.ItemsSource = null;
            // A combo with no selection adds no condition, so with nothing selected every book is
            // shown. Equals compares the book's id with the boxed SelectedValue, so the two types
            // must match for a book to pass.
            Lst.ItemsSource = bc.GetList("").Where(b => (cmbGrade.SelectedValue == null || b.bgrade_id.Equals(cmbGrade.SelectedValue))
                && (cmbEdition.SelectedValue == null || b.bedition_id.Equals(cmbEdition.SelectedValue))
                && (cmbSubject.SelectedValue == null || b.bsubject_id.Equals(cmbSubject.SelectedValue))).ToList();

        }




        private void Lst_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void Lst_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only a double-click that lands on an Image opens details; clicks anywhere else on a
            // row return early.
            Image im = e.Device.Target as Image;
            if (im == null)
            {
                return;
            }

            string str = im.Source.ToString();
            GoodsDetail book = new GoodsDetail(str);
            book.ShowDialog();
        }
    }
}
