/*
 * Lists the resources for one user id. Each row's actions are driven by the text of the TextBlock
 * named DownReg, whose Tag holds resourceId|resourceUrl. Clicks on a row's image or text go
 * through dealAction: the access text starts a download, the open text opens BookDetail2, and the
 * video text opens VideoDetail; the last two only show a dialog when the resource is marked as
 * bought. Downloads are saved in an Mp3 folder under the current directory, polled once a second
 * on a background thread that updates the row's progress bar, and then unzipped into a folder
 * named after the file. The IsDown flag, set while polling, makes new downloads and deletions show
 * a wait message.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using torberix.Model;
using torberix.Biz;
using torberix.Tool;
using System.Windows.Input;

namespace torberix
{
    public partial class MyBook : UserControl
    {
        protected string UID = "";
        /// <summary>
        /// Set to 1 by the download thread while it polls and back to 0 when it finishes;
        /// DownLoadBook and the right-click delete read it on the UI thread.
        /// </summary>
        int IsDown = 0;
        public MyBook(String uid)
        {
            InitializeComponent();
            UID = uid;
            BookBiz bc = new BookBiz();
            Lst.ItemsSource = bc.GetList(UID);

        }

        private void OpenBook(TextBlock tb)
        {
            try
            {
                // The Tag must contain a '|'; otherwise tag[1] throws, and the catch below logs
                // and shows the message.
                string[] tag = tb.Tag.ToString().Split('|');
                string resourceId = tag[0];
                string resourceUrl = tag[1];
                torberix.View.BookDetail2 bookdetail2 = new torberix.View.BookDetail2(resourceId, UID);
                // The dialog is constructed before the check because IsBuy is read from the new
                // window. It is shown modally only when IsBuy is 1; any other value shows the
                // buy-first message.
                if (bookdetail2.IsBuy == 1)
                {
                    bookdetail2.ShowDialog();    
                }
                else {
                    MessageBox.Show("请先购买资源");
                }
               
            }
            catch (Exception ex)
            {
                LogBiz.AddLog("", "打开书本", ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }
        private void OpenVideo(TextBlock tb)
        {
            try
            {
                string[] tag = tb.Tag.ToString().Split('|');
                string resourceId = tag[0];
                string resourceUrl = tag[1];
                // Same purchase check as OpenBook, using the video window instead of the book
                // window.
                torberix.View.VideoDetail vcs = new torberix.View.VideoDetail(resourceId, UID);
                if (vcs.IsBuy == 1)
                {
                    vcs.ShowDialog();
                }
                else {
                    MessageBox.Show("请先购买资源");
                }

            }
            catch (Exception ex)
            {
                LogBiz.AddLog("", "打开视频资源", ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }
        private void DownLoadBook(TextBlock tb)
        {

            try
            {
                // A second download request while one is polling is refused, so only one progress
                // loop updates the shared flag.
                if (IsDown == 1)
                {
                    MessageBox.Show("存在下载任务，请稍候！");
                    return;
                }
                string[] tag = tb.Tag.ToString().Split('|');
                string resourceId = tag[0];
                string resourceUrl = tag[1];
                // The progress bar is looked up by the name PB inside the same Grid as the clicked
                // TextBlock, so each row shows its own progress.
                Grid grid1 = Common.GetParentObject<Grid>(tb);
                ProgressBar pb = Common.GetChildObject<ProgressBar>(grid1, "PB");
                // Hiding the text while the bar is visible keeps that row's label from being
                // clicked again until the thread restores it.
                tb.Visibility = Visibility.Hidden;
                pb.Visibility = Visibility.Visible;


                string userdir = System.Environment.CurrentDirectory + @"\Mp3\";
                if (!FileHelper.Exists(userdir))
                {
                    FileHelper.CreateDir(userdir);
                    
                }

                string filepath = System.Environment.CurrentDirectory + @"\Mp3\" + System.IO.Path.GetFileName(resourceUrl);
                string dirpath = System.Environment.CurrentDirectory + @"\Mp3\" + System.IO.Path.GetFileNameWithoutExtension(resourceUrl);

                
                int threadCount = 1;
                // One download thread is requested. The bar's range is taken from DownloadSize and
                // FileSize right after Start, and the polling loop then moves Value towards
                // FileSize.
                MultiDownload md = new MultiDownload(threadCount, resourceUrl, filepath);
                
                md.Start();
                pb.Minimum = md.DownloadSize;
                pb.Maximum = md.FileSize;


                // Polling runs off the UI thread so the window stays responsive. Every change to
                // pb or tb goes through their Dispatcher, because WPF controls may only be changed
                // on the thread that owns them.
                System.Threading.Thread thr = new System.Threading.Thread(new System.Threading.ThreadStart(
                    delegate(){
                        this.IsDown = 1;
                        while (true)
                        {

                            pb.Dispatcher.Invoke(new Action(() =>
                            {
                                pb.Value = md.DownloadSize;

                            }));
                            // Once complete, the archive is extracted. If extraction fails, the
                            // row goes back to its text with the label unchanged, the flag is
                            // cleared and the loop ends, so the user can retry.
                            if (md.IsComplete)
                            {
                                try
                                {
                                    CompressHelper.UnZip(filepath, dirpath, "", true);
                                }
                                catch (Exception ex)
                                {
                                    LogBiz.AddLog("", "下载图书", ex.Message.ToString());
                                    MessageBox.Show(ex.Message.ToString());
                                    tb.Dispatcher.Invoke(new Action(() =>
                                    {
                                        tb.Visibility = Visibility.Visible;
                                        pb.Visibility = Visibility.Hidden;
                                    }));
                                    this.IsDown = 0;
                                    break;
                                }
                                MessageBox.Show("资源 下载成功！");
                                tb.Dispatcher.Invoke(new Action(() =>
                                {
                                    tb.Visibility = Visibility.Visible;
                                }));
                                pb.Dispatcher.Invoke(new Action(() =>
                                {
                                    pb.Visibility = Visibility.Hidden;
                                }));

                                tb.Dispatcher.Invoke(new Action(() =>
                                {
                                    // Changing the label is what switches dealAction from
                                    // downloading to OpenBook for this row on the next click.
                                    tb.Text = "打开资源";
                                }));
                                this.IsDown = 0;
                                break;
                            }
                            else
                            {
                                // Progress is sampled once per second until MultiDownload reports
                                // completion.
                                System.Threading.Thread.Sleep(1000);
                            }

                        }
                   
                }));
               
                thr.Start();
                
            }
            catch (Exception ex)
            {
                LogBiz.AddLog("", "下载图书", ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }

        private void Lst_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            object whichObject = e.Device.Target;
            Type ty = whichObject.GetType();
            // Only proceeds when the runtime type name of the target is exactly Image;
            // double-clicks on other parts of a row are ignored.
            if (ty.Name == "Image")
            {
                Image im = (Image)whichObject;
                Grid grid1 = Common.GetParentObject<Grid>(im);
                TextBlock txt = Common.GetChildObject<TextBlock>(grid1, "DownReg");
                if (txt.Text == "打开资源")
                {
                    if (MessageBox.Show("确认删除本地资源", "删除", MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                    {
                    }
                }
                
                
            }
            
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            object whichObject = e.Device.Target;
            // The cast assumes the event target is the Image itself; both click handlers find the
            // row's DownReg TextBlock and pass it to dealAction, so image clicks and text clicks
            // behave the same.
            Image im = (Image)whichObject;
            Grid grid2 = Common.GetParentObject<Grid>(im);
            TextBlock txtRemark = Common.GetChildObject<TextBlock>(grid2, "DownReg");
            dealAction(txtRemark);
        }

        private void txtRemark_MouseDown(object sender, MouseButtonEventArgs e)
        {
            object whichObject = e.Device.Target;
            TextBlock txt = (TextBlock)whichObject;
            dealAction(txt);
        }
        /// <summary>
        /// The displayed text doubles as the row's state. The access text downloads, the open text
        /// opens the book and the video text opens the video; any other text does nothing.
        /// </summary>
        private void dealAction(TextBlock tb)
        {
            if (tb.Text == "访问资源")
            {
                this.DownLoadBook(tb);
            }
            else if (tb.Text == "打开资源")
            {
                OpenBook(tb);
            }
            else if (tb.Text == "打开视频")
            {
                OpenVideo(tb);
            }
        }

        private void Image_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                object whichObject = e.Device.Target;
                Image im = (Image)whichObject;
                Grid grid2 = Common.GetParentObject<Grid>(im);
                TextBlock txtRemark = Common.GetChildObject<TextBlock>(grid2, "DownReg");
                // Only rows that show the open text, meaning they have been downloaded, can be
                // deleted, and never while a download is being polled.
                if (txtRemark.Text == "打开资源")
                {
                    if (this.IsDown == 1)
                    {
                        MessageBox.Show("存在下载任务，请稍候！");
                        return;
                    }
                    if (MessageBox.Show("确认删除本地资源", "删除", MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                    {
                        string[] tag = txtRemark.Tag.ToString().Split('|');
                        string resourceId = tag[0];
                        string resourceUrl = tag[1];
                        string filepath = System.Environment.CurrentDirectory + @"\Mp3\" + System.IO.Path.GetFileName(resourceUrl);
                        string dirpath = System.Environment.CurrentDirectory + @"\Mp3\" + System.IO.Path.GetFileNameWithoutExtension(resourceUrl);

                        // Deletes the archive and, recursively, its extracted folder, then resets
                        // the label so the next click downloads the resource again.
                        FileHelper.DeleteFile(filepath);
                        FileHelper.DeleteDir(dirpath,true);
                        txtRemark.Text = "访问资源";
                        MessageBox.Show("资源已经删除");
                       

                    }
                }
               
            }
            catch (Exception ex)
            {
                LogBiz.AddLog("", "删除文件", ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }
    }
}
