/*
 * Plain data holder for a user account: id, login name, contact and profile fields, province and
 * city, a role id and an added time.
 */
using System;

namespace torberix.Model
{
    class User
    {
		public int Id { get; set; }
		public string UserName { get; set; }
		public int Password { get; set; }
		public string Mobile { get; set; }
		public string NickName { get; set; }
		public string Face { get; set; }
		public string Province { get; set; }
		public string City { get; set; }
		public int RoleId { get; set; }
		public DateTime AddTime { get; set; }
    }
}
