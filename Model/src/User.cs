/*
 * Holds one user's Id, user name and password as the repository returns them.
 */
using System;

namespace Model
{
    /// <summary>
    /// 用户
    /// </summary>
    public class User
    {
        public int Id { get; set; }

        public string userName { get; set; }

        public string password { get; set; }
    }
}
