/*
 * Fetches JSON from fixed endpoints under PubData.appurl through NetHelper.GetHtmlContent and
 * turns it into model objects with Json.NET. Each call makes its own request and keeps no state
 * between calls. The static helper deserializes any JSON text into a type chosen by the caller.
 */
using torberix.Model;
using torberix.Tool;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace torberix.Biz
{
    class GoodsBiz
    {
        public List<GradeInfo> GetGradeList()
        {
            string url = PubData.appurl + "mb/students/schoolInfo";
            string strJson = NetHelper.GetHtmlContent(url);
            GradeInfo gradeInfo = (GradeInfo)JsonConvert.DeserializeObject(strJson, typeof(GradeInfo));
            return null;
        }

        public GoodsInfo GetDetail()
        {
            // The request carries no goods identifier or query string, so the result depends only
            // on what this fixed path returns.
            string url = PubData.appurl + "mb/Goods/goodDetail";
            string strJson = NetHelper.GetHtmlContent(url);
            GoodsInfo goodsInfo = (GoodsInfo)JsonConvert.DeserializeObject(strJson, typeof(GoodsInfo));
            return goodsInfo;
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="strJson"></param>
        /// <returns></returns>
        public static T JsonDeSerializerObj<T>(string strJson)
        {
            T result = JsonConvert.DeserializeObject<T>(strJson);
            return result;
        }
    }
}
