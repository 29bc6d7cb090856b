using System.Data;
using System.IO;

namespace torberix.Tool
{
    /// <summary>
    /// XML read into a DataSet, one table per repeated element.
    /// </summary>
    public class XmlHelper
    {
        public static DataSet GetXml(string path)
        {
            DataSet ds = new DataSet();
            ds.ReadXml(path);
            return ds;
        }

        public static DataSet ConvertXMLToDataSet(string xmlText)
        {
            DataSet ds = new DataSet();
            ds.ReadXml(new StringReader(xmlText));
            return ds;
        }
    }
}
