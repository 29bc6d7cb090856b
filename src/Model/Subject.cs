/*
 * Pairs a subject id with its name, as held in GradeInfo.subjectList.
 */
namespace torberix.Model
{
    class Subject
    {
		public int sid { get; set; }
		public string sname { get; set; }

    }
}
