/*
 * A process-wide list of known users plus the local CurrentUser. Create must run before
 * GetInstance, and later Create calls are ignored, so CurrentUser changes afterwards only through
 * ChangeCurrentUser. Lookups by name, GUID or reference throw ArgumentException when nothing
 * matches instead of returning null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Model
{
    public class UserDatabase
    {
        private static UserDatabase _instance = null;

        private List<User> _userList;
        public User CurrentUser { get; private set; }
        private UserDatabase(User currentUser)
        {
            this.CurrentUser = currentUser;
            _userList = new List<User>();
        }
        public static void Create(User currentUser)
        {
            if (_instance == null)
            {
                _instance = new UserDatabase(currentUser);
            }
        }
        public static UserDatabase GetInstance()
        {
            if (_instance == null)
            {
                // Signals that Create has not run yet.
                throw new NullReferenceException();
            }
            return _instance;
        }
        public bool Exists(User user)
        {
            // Matches on both GUID and name, so the same GUID under a different name counts as
            // absent.
            return _userList.Exists(u => u.UserGUID == user.UserGUID && u.UserName == user.UserName);
        }
        public User Find(string userName)
        {
            // Returns the first user with that exact name; names are not required to be unique.
            User result = _userList.Find(u => u.UserName == userName);

            if (result == null)
                throw new ArgumentException(string.Format("User with username {0} not found", userName));

            return result;
        }
        public User Find(User user)
        {
            // User does not override ==, so this is reference equality. Only the very instance
            // that was added is found, not an equal copy such as a deserialized one.
            User result = _userList.Find(u => u == user);

            if (result == null)
                throw new ArgumentException("User not found");

            return result;
        }
        public User Find(Guid guid)
        {
            User result = _userList.Find(u => u.UserGUID == guid);

            if (result == null)
                throw new ArgumentException(string.Format("User with GUID {0} not found", guid.ToString()));

            return result;
        }
        public void Delete(User user)
        {
            _userList.Remove(user);
        }
        public void Delete(int index)
        {
            _userList.RemoveAt(index);
        }
        public void Add(User user)
        {
            // Stamps the time the user was added. Duplicates are not checked here.
            user.LastActivity = DateTime.Now;
            _userList.Add(user);
        }
        public User this[int index]
        {
            set
            {
                // Setting inserts at index and shifts later users up; it never replaces the user
                // already at that position.
                _userList.Insert(index, value);
            }
            get
            {
                if (index > _userList.Count)
                {
                    throw new ArgumentOutOfRangeException("index", "Zadaný index je mimo rozsah platných hodnot");
                }
                return _userList[index];
            }
        }
        public IEnumerator<User> GetEnumerator()
        {
            // Lets foreach run over the database directly, because foreach accepts any public
            // GetEnumerator. The list must not change during such a loop, or the enumerator
            // throws.
            return _userList.GetEnumerator();
        }
        public void ChangeCurrentUser(User user)
        {
            this.CurrentUser = user;
        }
        public User[] ToArray()
        {
            // Returns a copy of the list as it is now; later Add or Delete calls do not change it.
            return _userList.ToArray();
        }
    }
}
