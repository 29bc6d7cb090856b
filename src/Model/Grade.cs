/*
 * Pairs a grade id with its name, as held in GradeInfo.gradeList.
 */
namespace torberix.Model
{
    class Grade
    {
		public int gid { get; set; }
		public string gname { get; set; }
    }
}
