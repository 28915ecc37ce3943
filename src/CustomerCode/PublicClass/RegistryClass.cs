/*
 * Reads, writes, searches and deletes registry values named by strings of the form "Hive#SubKey",
 * where the hive part is "CurrentUser" or "LocalMachine". The array methods walk several such
 * locations alongside a matching array of value names, so one setting can be kept in more than one
 * place. Values are encrypted by ee.Encrypt on write and decoded by ee.Decrypt on read. The
 * multi-location reader returns the copies it found in sorted order. Keys must exist before values
 * are written, which is why the Write_ methods create them first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;


namespace CustomerCode.PublicClass
{
    public class RegistryClass
    {

        #region 引用
        private Encode ee = new Encode();
        #endregion


        #region 数据写入与读取操作
        /// <summary>
        /// 注册码写入,破解注册码存放位置默认
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Write_LegalRegedit(string value)
        {
            // Creating the keys first matters because SetValueRegEdit_S opens them with
            // OpenSubKey, which yields null for a missing key.
            bool sate = this.CreateItemRegEdit_S(PublicDefaultValue.LegalRegedit_paths);

            if (sate)
            {
                // The value is encrypted here and SetValueRegEdit_S encrypts it again. After the
                // one Decrypt on read, the stored registration is still in the single-encrypted
                // form that User_LegalSate compares against.
                bool ss = this.SetValueRegEdit_S(PublicDefaultValue.LegalRegedit_paths, PublicDefaultValue.LegalRegedit_name, ee.Encrypt(value));
                return ss;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 试用值存放位置写入，默认为注册表
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Write_TrialRegedit(string value)
        {
            bool sate = this.CreateItemRegEdit_S(PublicDefaultValue.TrialRegedit_paths);
            if (sate)
            {
                // Passed in plain form; SetValueRegEdit_S adds the one layer of encryption, so
                // getValueRegEdit returns the plain text.
                bool ss = this.SetValueRegEdit_S(PublicDefaultValue.TrialRegedit_paths, PublicDefaultValue.TrialRegedit_name, value);
                return ss;
            }
            else
            {
                return false;
            }

        }

        public bool Update_TrialRegedit(string value)
        {
            // Does not create the keys, so it only succeeds where Write_TrialRegedit or
            // CreateItemRegEdit_S has already made them.
            bool ss = this.SetValueRegEdit_S(PublicDefaultValue.TrialRegedit_paths, PublicDefaultValue.TrialRegedit_name, value);

            return ss;
        }
        #endregion

        #region 注册表项的创建，如果没有项则创建一个新的项
        public bool CreateItemRegEdit(string path)
        {
            try
            {
                // A path without '#' leaves strList with one item, and reading strList[1] throws,
                // which returns false.
                string[] strList = path.Split('#');
                if (strList[0] == "CurrentUser")
                {
                    RegistryKey reg = Registry.CurrentUser;
                    // CreateSubKey opens the key if it already exists, so calling again on an
                    // existing key does not fail.
                    reg.CreateSubKey(strList[1]);
                }
                else if (strList[0] == "LocalMachine")
                {
                    RegistryKey reg = Registry.LocalMachine;
                    reg.CreateSubKey(strList[1]);

                }
                // A hive name other than the two recognised ones does nothing yet still returns
                // true.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool CreateItemRegEdit_S(string[] path)
        {
            string str = "";
            try
            {
                // Stops at the first location that throws, for example LocalMachine without write
                // rights; keys created before it remain.
                for (int i = 0; i < path.Length; i++)
                {
                    str = path[i];

                    string[] strList = str.Split('#');
                    if (strList[0] == "CurrentUser")
                    {
                        RegistryKey reg = Registry.CurrentUser;
                        reg.CreateSubKey(strList[1]);
                    }
                    else if (strList[0] == "LocalMachine")
                    {
                        RegistryKey reg = Registry.LocalMachine;
                        reg.CreateSubKey(strList[1]);
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        #endregion

        #region//注册表值改写函数
        //在注册表中写入一个值
        public bool SetValueRegEdit_S(string[] path, string[] name, string value)
        {
            string str = "";
            try
            {
                // path[i] is paired with name[i], so name needs at least as many entries as path;
                // a shorter name array throws and returns false after the earlier writes have
                // already been made.
                for (int i = 0; i < path.Length; i++)
                {

                    str = path[i];

                    string[] strList = str.Split('#');
                    if (strList[0] == "CurrentUser")
                    {
                        RegistryKey reg = Registry.CurrentUser;
                        // Opened writable; a missing key gives null, SetValue then throws, and the
                        // method reports false.
                        RegistryKey key = reg.OpenSubKey(strList[1], true);

                        key.SetValue(name[i], ee.Encrypt(value));

                    }
                    else if (strList[0] == "LocalMachine")//如果修改的是HKEY_LOCAL_MACHINE项
                    {
                        RegistryKey reg = Registry.LocalMachine;
                        RegistryKey key = reg.OpenSubKey(strList[1], true);
                        key.SetValue(name[i], ee.Encrypt(value));

                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;


        }

        /// <summary>
        /// Single-location form of SetValueRegEdit_S; it also encrypts the value and, like
        /// CreateItemRegEdit, returns true for an unrecognised hive without writing.
        /// </summary>
        public bool SetValueRegEdit (string path, string name, string value)
        {
            try
            {
                string[] strList = path.Split('#');
                if (strList[0] == "CurrentUser")
                {
                    RegistryKey reg = Registry.CurrentUser;
                    RegistryKey key = reg.OpenSubKey(strList[1], true);

                    key.SetValue(name, ee.Encrypt(value));

                }
                else if (strList[0] == "LocalMachine")
                {
                    RegistryKey reg = Registry.LocalMachine;
                    RegistryKey key = reg.OpenSubKey(strList[1], true);
                    key.SetValue(name, ee.Encrypt(value));

                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        #endregion

        #region//注册表值读取函数



        //在注册表中读取一个值

        public string getValueRegEdit_Max(string[] path, string[] name)
        {
            // Returns the greatest of the found copies under the default string ordering, or null
            // when none was found.
            string[] strList;
            strList =   this.getValueRegEdit_S(path, name);
            if (strList != null && strList.Length != 0)
            {
                return strList[strList.Length-1]; 
            }
            return null;
        }


        public string getValueRegEdit_Min(string[] path, string[] name)
        {
            string[] strList;
            strList = this.getValueRegEdit_S(path, name);
            if (strList != null && strList.Length != 0)
            {
                // Index 0 is the smallest copy after the sort in getValueRegEdit_S.
                return strList[0];
            }
            else
            {
                return null;
            }
        }

        public string[] getValueRegEdit_S(string[] path, string[] name)
        {
            // Counts locations that returned null so the method can tell "found nowhere" from
            // "found in some places".
            int nullCount = 0;
            string[] strList;

            List<string> str = new List<string>();
            string str_temp = "";

            for (int i = 0; i < path.Length;i++ )
            {
                // name[i] is indexed outside any try block, so a name array shorter than path
                // throws out of this method.
                str_temp = this.getValueRegEdit(path[i], name[i]);
                if (str_temp == null)
                {
                    nullCount++;
                }
                else
                {
                    str.Add(str_temp);
                }
            }
            // Null only when every location is missing or unreadable; an empty path array also
            // returns null here because both counts are zero.
            if (nullCount == path.Length)
            {
                return null;
            }
            else
            {                
                strList=str.ToArray();
                // Sorting lets callers take the first or last copy and compare copies by position,
                // whatever the order of the path array.
                Array.Sort(strList);
                return strList;
            }
        }

        public string getValueRegEdit(string path, string name)
        {
            try
            {
                string str;
                string[] strList = path.Split('#');
                RegistryKey reg;

                if (strList[0] == "CurrentUser")
                {
                    reg = Registry.CurrentUser;
                    RegistryKey key = reg.OpenSubKey(strList[1]);
                    // A missing key or value gives null and ToString throws; the catch turns that,
                    // and any Decrypt failure, into null.
                    str = key.GetValue(name).ToString();
                    str = ee.Decrypt(str);
                    return str;
                }
                else if (strList[0] == "LocalMachine")//如过在HKEY_LOCAL_MACHINE项中读取
                {
                    reg = Registry.LocalMachine;
                    RegistryKey key = reg.OpenSubKey(strList[1]);
                    str = key.GetValue(name).ToString();
                    str = ee.Decrypt(str);
                    return str;
                }
            }
            catch (Exception )
            {
                return null;
            }
            // Reached only for a hive name other than the two recognised ones.
            return null;
        }
        #endregion

        #region//注册表判断值是否存在

        /// <summary>
        /// Looks for a subkey, not a value, named name directly under the given key; names are
        /// compared case-insensitively by upper-casing both.
        /// </summary>
        public bool SearchItemRegEdit(string path, string name)
        {
            try
            {
                string[] strList = path.Split('#');
                if (strList[0] == "CurrentUser")
                {
                    RegistryKey reg = Registry.CurrentUser;
                    RegistryKey key = reg.OpenSubKey(strList[1]);
                    string[] ValueList = key.GetSubKeyNames();
                    foreach (string t in ValueList)
                    {
                        if (t.ToUpper() == name.ToUpper())
                        {
                            reg.Close();
                            return true;
                        }
                    }
                    reg.Close();
                }
                else if (strList[0] == "LocalMachine")
                {
                    RegistryKey reg = Registry.LocalMachine;
                    RegistryKey key = reg.OpenSubKey(strList[1]);
                    string[] ValueList = key.GetSubKeyNames();
                    foreach (string t in ValueList)
                    {
                        if (t.ToUpper() == name.ToUpper())
                        {
                            reg.Close();
                            return true;
                        }
                    }

                    reg.Close();

                }
                return false;
            }
            catch (Exception )
            {
                return false;
            }
        }

        public bool SearchValueRegEdit(string path, string value)
        {
            try
            {
                string[] strList = path.Split('#');
                if (strList[0] == "CurrentUser")
                {

                    RegistryKey reg = Registry.CurrentUser;
                    RegistryKey key = reg.OpenSubKey(strList[1]);
                    // GetValueNames lists the value names of the key, so this tests whether a
                    // value called value exists; its data is not read.
                    string[] ValueList = key.GetValueNames();

                    foreach (string t in ValueList)
                    {
                        if (t.ToUpper() == value.ToUpper())
                        {
                            reg.Close();
                            return true;
                        }
                    }
                    reg.Close();

                    return false;
                }
                else if (strList[0] == "LocalMachine")
                {
                    RegistryKey reg = Registry.LocalMachine;
                    RegistryKey key = reg.OpenSubKey(strList[1]);
                    string[] ValueList = key.GetValueNames();
                    foreach (string t in ValueList)
                    {
                        if (t.ToUpper() == value.ToUpper())
                        {
                            reg.Close();
                            return true;
                        }
                    }
                    reg.Close();
                }
                return false;
            }
            catch(Exception )
            {
                return false;
            }
        }
        #endregion

        #region 删除注册表
        /// <summary>
        /// Has no try block: a missing key makes OpenSubKey return null and a missing value makes
        /// DeleteValue throw. Either exception propagates and leaves the deletions already done in
        /// place.
        /// </summary>
        public void Delete_Regedit(string[] path,string[]value)
        {

            for(int i=0;i<path.Length;i++)
            {
                string[] strList = path[i].Split('#');

                if (strList[0] == "CurrentUser")
                {
                    RegistryKey reg = Registry.CurrentUser;
                    RegistryKey key = reg.OpenSubKey(strList[1], true);
                    key.DeleteValue(value[i]);
                    key.Close();
                    reg.Close();
                }
                else if (strList[0] == "LocalMachine")
                {
                    RegistryKey reg = Registry.LocalMachine;
                    RegistryKey key = reg.OpenSubKey(strList[1], true);
                    key.DeleteValue(value[i]);
                    key.Close();
                    reg.Close();

                }
            }



        }

        #endregion

    }
}
