/*
 * Wraps the school information response: a code and message plus grade, subject and edition lists.
 */
using System.Collections.Generic;

namespace torberix.Model
{
    class GradeInfo
    {
		public string code { get; set; }
		public string msg { get; set; }
		public List<Grade> gradeList { get; set; }
		public List<Subject> subjectList { get; set; }
		public List<Edition> editionList { get; set; }
     }
}
