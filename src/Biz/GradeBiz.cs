/*
 * Requests the school information endpoint and maps its JSON onto a GradeInfo. It also offers a
 * static generic deserializing helper.
 */
using torberix.Model;
using torberix.Tool;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace torberix.Biz
{
    class GradeBiz
    {
        public GradeInfo GetList()
        {
            string url = PubData.appurl + "mb/students/schoolInfo";
            string strJson = NetHelper.GetHtmlContent(url);
            // The lists fill only where GradeInfo property names match the JSON keys. Json.NET
            // skips keys that have no matching property.
            GradeInfo gradeInfo = (GradeInfo)JsonConvert.DeserializeObject(strJson, typeof(GradeInfo));

            return gradeInfo;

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
