/*
 * Holds one user's id, name, UPWD, add time and power as plain settable properties, and turns the
 * record into either a JSON string with every public property or just the name.
 */
using System.Web.Script.Serialization;

namespace CADDraw
{
    public class UserEntity
    {
        /// <summary>
        /// UID reads as -1 until a value is assigned.
        /// </summary>
        private int _UId = -1;

        public int UID
        {
            get
            {
                return _UId;
            }
            set
            {
                _UId = value;
            }

        }

        private string _UName;
        public string UName
        {
            get
            {
                return _UName;
            }
            set
            {
                _UName = value;
            }
        }

        private string _UPWD;
        public string UPWD
        {
            get
            {
                return _UPWD;
            }
            set
            {
                _UPWD = value;
            }
        }
        

        private string _UAddTime;
        public string UAddTime
        {
            get
            {
                return _UAddTime;
            }
            set
            {
                _UAddTime = value;
            }
        }

        private string _UPower;
        public string UPower
        {
            get
            {
                return _UPower;
            }
            set
            {
                _UPower = value;
            }
        }

        /// <summary>
        /// JavaScriptSerializer writes each public readable property, so the JSON carries UID,
        /// UName, UPWD, UAddTime and UPower.
        /// </summary>
        public string SToString()
        {
            JavaScriptSerializer jss = new JavaScriptSerializer();
            return jss.Serialize(this);
        }

        /// <summary>
        /// Gives only the name, and returns null when UName has never been set.
        /// </summary>
        public override string ToString()
        {
            return _UName;
        }
    }


}
