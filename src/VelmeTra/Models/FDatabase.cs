/*
 * Runs SQL text against a per-company database and declares fixed-layout classes for passing data
 * to native code. The constructor reads the "DefaultConnection" string once. connetionString
 * replaces its "Focus8010" database name with Focus8 plus the company's code, and each query
 * method opens its own connection with that string. The query methods run the text as given and
 * read at most the first row. GetAccountBalance builds one such query and sends it through
 * SingleResultObject. The classes below use sequential layout with Pack = 1, so their fields sit
 * back to back with no padding.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Net.Http;


using Google.Apis.Dialogflow.v2;
using System.Data.SqlClient;
using System.Data;



using System.Web.Security;


using System.Text.RegularExpressions;


using System.Xml.XPath;

using System.Web.UI.WebControls;
using System.Web.UI;
using System.Drawing.Imaging;

using System.Runtime.CompilerServices;




using Focus.Web.Focus8;



using System.Web.SessionState;

using Focus.Security.DataStructs;
using System.Configuration;

using Newtonsoft.Json;

using System.Runtime.InteropServices;



using Focus.HRMS.DS;

namespace VelmeTra.Models
{
    public class FDatabase
    {
        /// <summary>
        /// Acts as a template: connetionString leaves it as it is, since Replace returns a new
        /// string.
        /// </summary>
        public string myconnetionString { get; set; }

        public FDatabase()
        {
            // ConnectionStrings gives null for an unknown name, so ToString then throws and the
            // constructor fails.
            myconnetionString = System.Configuration.ConfigurationManager.ConnectionStrings["DefaultConnection"].ToString();
        }
        /// <summary>
        /// If Helper.GetCompanyCodeById returns 1A, every "Focus8010" in the template becomes
        /// "Focus81A". A template without that text is used unchanged.
        /// </summary>
        public string connetionString(int iCompId)
        {
            return (string.Copy(myconnetionString)).Replace("Focus8010", string.Format("Focus8{0}",Helper.GetCompanyCodeById(iCompId)));
        }


        /// <summary>
        /// SQL NULL reads as 0; a column that is not int makes GetInt32 throw InvalidCastException.
        /// </summary>
        public static int GetIntResult(SqlDataReader reader, int colIndex)
        {
            if (!reader.IsDBNull(colIndex))
                return reader.GetInt32(colIndex);
            return 0;
        }
        /// <summary>
        /// SQL NULL reads as the empty string.
        /// </summary>
        public static String GetStringResult(SqlDataReader reader, int colIndex)
        {
            if (!reader.IsDBNull(colIndex))
                return reader.GetString(colIndex);
            return "";
        }
        /// <summary>
        /// Returns a decimal, rounded to 2 places by Math.Round's default to-even rule: 2.345 gives
        /// 2.34 and 2.355 gives 2.36. SQL NULL gives 0.
        /// </summary>
        public static decimal GetDoubleResult(SqlDataReader reader, int colIndex)
        {
            if (!reader.IsDBNull(colIndex))
                return Math.Round(reader.GetDecimal(colIndex), 2);
            return 0;
        }

        /// <summary>
        /// Returns "" when no row comes back. A SQL NULL or non-string first column throws
        /// InvalidCastException at the cast.
        /// </summary>
        public String SingleResultString(string query, int iCoId )
        {
            using (SqlConnection conn = new SqlConnection(connetionString(iCoId)))
            {
                conn.Open();

                using (SqlCommand dbcmd = new SqlCommand(query, conn))
                {
                    SqlDataReader reader = dbcmd.ExecuteReader();
                    string strName = "";
                    if (reader.Read())
                    {

                        strName = (String)reader.GetValue(0);

                    }

                    reader.Close();
                    dbcmd.Dispose();
                    conn.Close();

                    return strName;

                }
            }
        }
        /// <summary>
        /// Gives null when no row comes back and DBNull.Value when the first column is SQL NULL, so
        /// callers must tell the two apart.
        /// </summary>
        public Object SingleResultObject(string query, int iCoId )
        {
            using (SqlConnection conn = new SqlConnection(connetionString(iCoId)))
            {
                conn.Open();

                using (SqlCommand dbcmd = new SqlCommand(query, conn))
                {
                    SqlDataReader reader = dbcmd.ExecuteReader();
                    Object obj = null;
                    if (reader.Read())
                    {

                        obj = reader.GetValue(0);

                    }

                    reader.Close();
                    dbcmd.Dispose();
                    conn.Close();

                    return obj;

                }
            }
        }
        /// <summary>
        /// The unboxing cast needs the first column to be a SQL float; a decimal or int column
        /// throws InvalidCastException. No row, or a SQL NULL, also throws.
        /// </summary>
        public Double SingleResultDouble(string query, int iCoId )
        {
            using (SqlConnection conn = new SqlConnection(connetionString(iCoId)))
            {

                conn.Open();

                using (SqlCommand dbcmd = new SqlCommand(query, conn))
                {
                    SqlDataReader reader = dbcmd.ExecuteReader();
                    Object obj = null;
                    if (reader.Read())
                    {
                        obj = reader.GetValue(0);
                    }

                    reader.Close();
                    dbcmd.Dispose();
                    conn.Close();


                    return (Double)obj;

                }
            }
        }

        /// <summary>
        /// Returns the count from ExecuteNonQuery, which is -1 for statements that report no
        /// affected rows.
        /// </summary>
        public int ExecuteQuery(string query, int iCoId )
        {
            using (SqlConnection conn = new SqlConnection(connetionString(iCoId)))
            {
                conn.Open();

                using (SqlCommand dbcmd = new SqlCommand(query, conn))
                {
                    int nAffectRows = dbcmd.ExecuteNonQuery();

                    dbcmd.Dispose();
                    conn.Close();

                    return nAffectRows;
                }
            }
        }

        /// <summary>
        /// With a row, copies its first nNoResults columns into Results as raw values, SQL NULL
        /// staying DBNull.Value, and returns 1. With no row it returns 0 and leaves Results
        /// untouched. nNoResults must not exceed the column count or Results.Length, or the loop
        /// throws.
        /// </summary>
        public int MultiResultString(string query, int nNoResults, object[] Results, int iCoId )
        {
            using (SqlConnection conn = new SqlConnection(connetionString(iCoId)))
            {

                conn.Open();

                using (SqlCommand dbcmd = new SqlCommand(query, conn))
                {
                    SqlDataReader reader = dbcmd.ExecuteReader();
                    int i, index = 0;

                    if (reader.Read())
                    {
                        index = 1;
                        for (i = 0; i < nNoResults; i++)
                        {
                            Results[i] = reader.GetValue(i);
                        }
                    }

                    reader.Close();

                    dbcmd.Dispose();
                    conn.Close();

                    return index;

                }
            }
        }
        /// <summary>
        /// Adds mAmount1 for rows whose iCode is the account and mAmount2 for rows matched only
        /// through iBookNo. It skips rows with bSuspendUpdateFA set and headers that are suspended
        /// or lack bUpdateFA. Account 5 with tag 7 appends " and d.iFaTag=7" after the
        /// iCode/iBookNo test; tag 0 drops that filter.
        /// </summary>
        public static Double GetAccountBalance(Int32 iCoid, Int32 iAccountId, int iTagId)
        {
            String szTagSubQuery = String.Format(" and d.iFaTag={0}", iTagId);
            
            String szQuery = String.Format("select sum(case when d.iCode={0} then d.mAmount1 else d.mAmount2 end) from tCore_Data_0 d \r\n" +
                    "                    join tCore_Header_0 h on d.iHeaderId = h.iHeaderId \r\n" +
                    "                    where (d.iCode={0} Or d.iBookNo= {0}) {1} and\r\n" +
                    "                        d.bSuspendUpdateFA = 0 and h.bUpdateFA = 1 and h.bSuspended = 0",
                        iAccountId, (iTagId == 0) ? "" : szTagSubQuery);
            
            FDatabase db = new FDatabase();
            // With no matching rows SUM returns NULL: the balance is 0.
            Object objBalance = db.SingleResultObject(szQuery, iCoid);
            // Any other result must be a boxed double for this cast to succeed.
            return objBalance is DBNull ? 0 : (Double)objBalance;


        }

    }



    /// <summary>
    /// Marshals as 222 bytes: two ints, then szSearch inline as 100 two-byte characters, then an
    /// int, a short and two ints.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public class MasterSearchString
    {
        public int iMasterTypeId;             //	The master type
        public int nMaxPull;                      //	The maximum items to pull back

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100, ArraySubType = UnmanagedType.I2)]
        public char[] szSearch;   //	The search string
        //		0x0000			If you're looking for all entries
        public int FilterCode;                  //	Search by a specific filter code
        public short type;                      //	Type of search
        public int iGroupId;                     //  Group to pull masters from
        public int bIncludeInactiveFlag;        //	search for active and/or inactive masters
    }

    /// <summary>
    /// The fields take 8 ints, a double and 4 bytes, 44 bytes in all. The bool properties are not
    /// marshaled; they read any non-zero byte as true and write 1 or 0.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public class PriceBookParam
    {
        public int iProductId;           //	Id of product
        public int iAccountId;           //	Pricebook for particular account
        public int iLocationId;          //  Pricebook Location
        public int iStartDate;           //	Date PriceBook started
        public int iCurrency;            //  currency of pricebook
        public int iUnit;                //  Unit of pricebook
        public int bPriceBookType;       //  Price Lists or Pricebook Matrix price list and pricebook
        public int iIndex;               //  IndexId;
        [MarshalAs(UnmanagedType.R8)]
        public double dQty;              //	Product Quantity

        public byte ExpandProduct;              //  Expand Product
        public byte ExpandAccount;              //  Expand account
        public byte ExpandTag;                  //  expand tag
        public byte ConvertUnits;               //  Convert units
   
        public bool bExpandProduct
        {
            get { return (ExpandProduct != 0); }
            set { ExpandProduct = (byte)(value ? 1 : 0); }
        }
        public bool bExpandAccount
        {
            get { return (ExpandAccount != 0); }
            set { ExpandAccount = (byte)(value ? 1 : 0); }
        }
        public bool bExpandTag
        {
            get { return (ExpandTag != 0); }
            set { ExpandTag = (byte)(value ? 1 : 0); }
        }
        public bool bConvertUnits
        {
            get { return (ConvertUnits != 0); }
            set { ConvertUnits = (byte)(value ? 1 : 0); }
        }
    }
    /// <summary>
    /// Six ints and 100 inline characters make 224 bytes. szName is private but is still marshaled,
    /// and it is read through Name.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public class MastersGetRetParam
    {
        public int iAccountType;                  //  Account Type
        
        public int iGroup;                        //	Master Group
        

        public int iValuationMethod;             // Account valuation method
        public int bDonotUpdateStock;            // don't update stock
        public int iParentId;                     // For heirarchy
        public int iSequence;                     // For ordering master

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100, ArraySubType = UnmanagedType.I2)]
        private char[] szName; //100
        public String Name  //100
        {
            // Cuts the text at the first '\0', so with no terminator all 100 characters come back.
            // An unfilled szName gives "", since new string on a null array is empty.
            get
            {
              String s = new string(szName);
                int cnt = s.IndexOf('\0');
                if (cnt >= 0)
                {
                    s = s.Substring(0, cnt);
                }
                return s;
            }
        }
    }

    /// <summary>
    /// Two ints and 100 inline characters, 208 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public class GetHeirarchyParam
    {
        public int iMasterType;             // Master Type
        public int iTree;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100, ArraySubType = UnmanagedType.I2)]
        public char[] szName;
    }

    /// <summary>
    /// iFlag packs thirteen 2-bit fields at shifts 0, 2, up to 24. Each getter masks its pair so it
    /// reads 0 to 3, and each Enabled property is true for any value except 2.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public class InitFlags
    {
        public int iFlag;

        /// <summary>
        /// Setters OR the value in and can only add bits. Links = 2 on a zero flag gives iFlag 8
        /// and LinkEnabled false; a later Links = 1 makes iFlag 12, and Links then reads 3. Values
        /// are not masked, so 4 or more reaches the next field.
        /// </summary>
        public int Preferences { get { return Convert.ToByte(iFlag & 3); } set { iFlag |= value; } }
        public bool PreferenceEnabled { get { return Preferences != 2; } }
        public int Links { get { return Convert.ToByte((iFlag >> 2) & 3); } set { iFlag |= (value << 2); } }
        public bool LinkEnabled { get { return Links != 2; } }
        public int Reservations { get { return Convert.ToByte((iFlag >> 4) & 3); } set { iFlag |= (value << 4); } }
        public bool ReservationEnabled { get { return Reservations != 2; } }
        public int VoucherWizard { get { return Convert.ToByte((iFlag >> 6) & 3); } set { iFlag |= (value << 6); } }
        public bool VoucherWizardEnabled { get { return VoucherWizard != 2; } }
        public int Batches { get { return Convert.ToByte((iFlag >> 8) & 3); } set { iFlag |= (value << 8); } }
        public int Misc { get { return Convert.ToByte((iFlag >> 10) & 3); } set { iFlag |= (value << 10); } }
        public int IBals { get { return Convert.ToByte((iFlag >> 12) & 3); } set { iFlag |= (value << 12); } }
        public bool IBalsEnabled { get { return IBals != 2; } }
        public int Languages { get { return Convert.ToByte((iFlag >> 14) & 3); } set { iFlag |= (value << 14); } }
        public int Masters { get { return Convert.ToByte((iFlag >> 16) & 3); } set { iFlag |= (value << 16); } }
        public bool MastersEnabled { get { return Masters != 2; } }
        public int Pricebooks { get { return Convert.ToByte((iFlag >> 18) & 3); } set { iFlag |= (value << 18); } }
        public bool PriceBookEnabled { get { return Pricebooks != 2; } }
        public int CurrencyDef { get { return Convert.ToByte((iFlag >> 20) & 3); } set { iFlag |= (value << 20); } }
        public int ExchangeRate { get { return Convert.ToByte((iFlag >> 22) & 3); } set { iFlag |= (value << 22); } }
        public int ExternalMods { get { return Convert.ToByte((iFlag >> 24) & 3); } set { iFlag |= (value << 24); } }
    }


}
