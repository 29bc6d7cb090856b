using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using torberix.Tool;

namespace torberix.View
{
    /// <summary>
    /// Play3.xaml 的交互逻辑
    /// </summary>
    public partial class Play3 : Window
    {
        public const int WS_BORDER = 0x00800000;    //窗体带有边框
        public const int WS_CAPTION = 0x00C00000;    //窗体拥有标题
        public const int WS_CHILD = 0x40000000;    
        private QuartzTypeLib.FilgraphManager m_FilterManager = null;
        private QuartzTypeLib.IVideoWindow m_VideoWindow = null;
        private QuartzTypeLib.IMediaEvent m_MediaEvent = null;
        private QuartzTypeLib.IMediaEventEx m_MediaEventEx = null;
        private QuartzTypeLib.IMediaPosition m_MediaPos = null;
        private QuartzTypeLib.IMediaControl m_MediaCtrl = null;

        public Play3()
        {
            InitializeComponent();
            m_FilterManager = new QuartzTypeLib.FilgraphManager();
            // RenderFile builds the complete filter graph for the file and must come before Run.
            // The file lies in the res folder beside the program.
            m_FilterManager.RenderFile(System.Environment.CurrentDirectory + "\\res\\视频\\2.5及更早版本\\F9621_文件打印_张三_《全国青少年计算机编程水平考试Scratch作品创作》\\9.14\\1.flv");
            // The graph manager exposes each interface through a COM query. An `as` cast yields
            // null if an interface is unsupported.
            m_VideoWindow = m_FilterManager as QuartzTypeLib.IVideoWindow;
            m_MediaEvent = m_FilterManager as QuartzTypeLib.IMediaEvent;
            m_MediaEventEx = m_FilterManager as QuartzTypeLib.IMediaEventEx;
            m_MediaPos = m_FilterManager as QuartzTypeLib.IMediaPosition;
            // No owner window is set on IVideoWindow, so the video renderer shows its own window.
            m_MediaCtrl = m_FilterManager as QuartzTypeLib.IMediaControl;

            //开始播放
            m_MediaCtrl.Run();
        }

     }
    }
