/*
 * Keeps a shared list of passwords, each stored with the object it belongs to, and looks them up
 * by that object's reference. Adding a password only succeeds when no password is yet found for
 * that object.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GALDELIX.Forms
{
    internal class GlobalMainFormCache
    {
        public List<KeyValuePair<Object, string>> PasswordsCache = new List<KeyValuePair<object, string>>();

        public string GetPasswordByObject(object objRef)
        {
            string res = null;
            // The loop compares references, not Equals, and does not stop at a match, so the last
            // matching entry wins.
            for (int i = 0; i < PasswordsCache.Count; i++)
                if (objRef == PasswordsCache[i].Key)
                    res = PasswordsCache[i].Value;

            return res;
        }
        public void AddPasswordToCache(object objRef, string pwd)
        {
            // An entry stored with a null password counts as missing, so another pair can be added
            // for the same object.
            if (GetPasswordByObject(objRef) == null)
                PasswordsCache.Add(new KeyValuePair<object, string>(objRef, pwd));
        }
    }
}
