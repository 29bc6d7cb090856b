/*
 * Shows one goods item: it gets its details from GoodsBiz, loads the cover image from the cover
 * URL, fills in the name and sends wbDetailUrl to the gdesc value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using torberix.Biz;
using torberix.Model;

namespace torberix.View
{
    /// <summary>
    /// GoodsDetail.xaml 的交互逻辑
    /// </summary>
    public partial class GoodsDetail : Window
    {
        public GoodsDetail(string imgpath)
        {
            InitializeComponent();
            GoodsBiz biz = new GoodsBiz();
            GoodsInfo detail= biz.GetDetail();
            BitmapImage icon_source = new BitmapImage(new Uri(detail.goodsDetail.gcover_url));
            imgCover.Source = icon_source;
            txtName.Text = detail.goodsDetail.gname;
            wbDetailUrl.Navigate(detail.goodsDetail.gdesc);
        }
    }
}
