using System.Text;
using torberix.Biz;
using torberix.Tool;
using Xunit;

namespace torberix.Tests
{
    public class CatalogTests
    {
        public CatalogTests()
        {
            PubData.appurl = TestServer.BaseUrl;
        }

        [Fact]
        public void Grades_editions_and_subjects_come_from_schoolInfo()
        {
            TestServer.Files["mb/students/schoolInfo"] = Encoding.UTF8.GetBytes(
                "{\"code\":\"0000\",\"gradeList\":[{\"gid\":7,\"gname\":\"七年级\"}]," +
                "\"editionList\":[{\"eid\":2,\"ename\":\"人教版\"}],\"subjectList\":[{\"sid\":3,\"sname\":\"英语\"}]}");

            var info = new GradeBiz().GetList();

            Assert.Equal("七年级", info.gradeList[0].gname);
            Assert.Equal(2, info.editionList[0].eid);
            Assert.Equal("英语", info.subjectList[0].sname);
        }

        [Fact]
        public void The_goods_item_comes_from_goodDetail()
        {
            TestServer.Files["mb/Goods/goodDetail"] = Encoding.UTF8.GetBytes(
                "{\"code\":\"res_ok\",\"goodsDetail\":{\"gid\":1,\"gname\":\"年卡\",\"gsale_price\":99.5}}");

            var info = new GoodsBiz().GetDetail();

            Assert.Equal("年卡", info.goodsDetail.gname);
            Assert.Equal(99.5f, info.goodsDetail.gsale_price);
        }
    }
}
