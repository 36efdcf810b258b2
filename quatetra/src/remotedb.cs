/*
 * Gives callers one status-code API over several channel-database back ends. The string
 * constructor picks an rdbBase subclass from a type name, and every public method forwards to that
 * object. Most wrappers catch any exception and turn it into a fallback: -1 for status codes,
 * "error" for strings, a one-element array for lists, or nothing for void calls. Float arguments
 * are widened to double before reaching the back end, because rdbBase declares only double
 * overloads for Set and Write.
 */
using System;
using System.Text;

namespace quatetra
{
    /// <summary>
    /// Contract for each back end. Name-based Get and Set look a channel up by name on each call.
    /// Read and Write take a handle and a numeric type code obtained beforehand through GetHandle.
    /// Results are short status codes.
    /// </summary>
    public abstract class rdbBase
    {
        public abstract short Connect(string MachineName);
        public abstract short Disconnect();
        public abstract short GetNumConnections();
        public abstract short GetChanTypeNum(string ChannelType);
        public abstract string GetChanType(int ChanType);
        public abstract string GetSystemType();
        public abstract string[] ListChannels();
        public abstract short Get(string ChannelName, ref float fValue);
        public abstract short Get(string ChannelName, ref double dValue);
        public abstract short Get(string ChannelName, ref string strValue);
        public abstract short Read(int channnelHandle, int channelType, ref float fValue, ref string strValue);
        public abstract short Read(int channnelHandle, ref double dValue, ref string strValue);
        public abstract short Read(int channnelHandle, int channelType, ref float fValue, ref StringBuilder strValue);
        public abstract short Read(int channnelHandle, ref double dValue, ref StringBuilder strValue);
        public abstract short Read(int channnelHandle, int channelType, ref float fValue, out IntPtr nValue, int nBufLength);
        public abstract short Read(int channnelHandle, ref double dValue, out IntPtr nValue, int nBufLength);
        public abstract short Read(int channelHandle, int channelType, ref short nLength, out byte[] rawData, short nBufLength);
        public abstract void ReadMany(ref int[] rdbHandles, ref float[] returnValues, int startIndex, int endIndex);
        public abstract void ReadMany(ref int[] rdbHandles, ref double[] returnValues, int startIndex, int endIndex);
        public abstract short Set(string ChannelName, double Value);
        public abstract short Set(string ChannelName, string Value);
        public abstract void GetHandle(string ChanName, string FieldName, ref int handle, ref string Type);
        public abstract string[] ListFields(int ChannelTypeNumber);
        public abstract void GetHandle(string ChanName, string FieldName, ref int handle, ref short Type);
        public abstract short Get(string ChannelName, string Field, ref float fValue);
        public abstract short Get(string ChannelName, string Field, ref double dValue);
        public abstract short Get(string ChannelName, string Field, ref string strValue);
        public abstract short Set(string ChannelName, string Field, double Value);
        public abstract short Set(string ChannelName, string Field, string Value);
        public abstract short Write(int channelHandle, int channelType, double Value);
        public abstract short Write(int channelHandle, int channelType, string Value);
        public abstract short Write(int channelHandle, int channelType, byte[] rawData, short len);
    }
    /// <summary>
    /// General DB access for the DataEngines.
    /// </summary>
    public class remotedb
    {
        /// <summary>
        /// Every call is forwarded to this object. It is null when the constructor got an
        /// unrecognised type; Connect then returns -1, and most other wrappers reach their catch
        /// blocks through the null dereference.
        /// </summary>
        private rdbBase m_rdb;        
        /// <summary>
        /// Holds the type string given to the constructor, or "UNKNOWN" when it was not recognised;
        /// the parameterless constructor leaves it null.
        /// </summary>
        private string m_Type; 
        
        /// <summary>
        /// Defaults to the remotedbVXIn back end without setting m_Type.
        /// </summary>
        public remotedb() {m_rdb = new remotedbVXIn();}

        /// <summary>
        /// Assigns DLL correctly based on DataEngine Type.
        /// Needed for AddChannels to run
        /// </summary>
        /// <param name="type">ADAPT, VXIN</param>
        public remotedb(string type)
        {
            m_Type = type;
            // Matching is exact and case-sensitive, so "adapt" takes the UNKNOWN branch; a null
            // type throws NullReferenceException here, before any back end is created.
            if (m_Type.Equals("ADAPT"))
                m_rdb = new remotedbOld();
            else if (m_Type.Equals("VXIN"))
                m_rdb = new remotedbVXIn();
            else if (m_Type.Equals("ADAPT_A"))
                m_rdb = new remotedba();
            else
            {
                m_Type = "UNKNOWN";
                m_rdb = null;
            }
        }

        #region Configure Connection
        public short Connect(string MachineName)
        {
            try
            {
                // Connect is the only wrapper that tests for a missing back end. It returns -1
                // both for a null back end and for any exception, so callers cannot tell the two
                // apart.
                if(m_rdb == null)
                    return -1;
                else
                    return m_rdb.Connect(MachineName);
            }
            catch (Exception)
            {
                return -1;
            }
        }
        public short Disconnect()
        {
            // With a null back end this throws NullReferenceException, which the catch turns into
            // -1, the same result Connect gives.
            try { return m_rdb.Disconnect(); }
            catch (Exception)
            {
                return -1;
            }
        }
        public short GetNumConnections()
        {
            try { return m_rdb.GetNumConnections(); }
            catch (Exception)
            {
                return -1;
            }
        }
        public short GetChanTypeNum(string ChannelType)
        {
            try { return m_rdb.GetChanTypeNum(ChannelType); }
            catch(Exception)
            {
                return -1;
            }
        }
        /// <summary>
        /// Failure is reported as the literal text "error" rather than as a status code.
        /// </summary>
        public string GetChanType(int ChanType)
        {
            try { return m_rdb.GetChanType(ChanType);}
            catch (Exception)
            {
                return "error";
            }
        }
        public string GetSystemType()
        {
            try
            {
                return m_rdb.GetSystemType();
            }
            catch(Exception)
            {
                return "error";
            }
        }
        #endregion
        /// <summary>
        /// On failure this returns an array of length one whose only element is null, not an empty
        /// array, so callers that iterate the result must allow for a null entry.
        /// </summary>
        public string[] ListChannels()
        {
            try{ return m_rdb.ListChannels(); }
            catch (Exception)
            {
                return new string[1];
            }
        }

        #region Read
        public short Get(string ChannelName, ref float fValue)
        {
            try{ return m_rdb.Get(ChannelName, ref fValue); }
            catch (Exception) {
                return -1;
            }
        }
        public short Get(string ChannelName, ref string strValue)
        {
            try{ return m_rdb.Get(ChannelName, ref strValue); }
            catch (Exception)
            {
                return -1;
            }
        }

        public short Read(int channnelHandle, int channelType, ref float fValue, ref string strValue)
        {
            try { return m_rdb.Read(channnelHandle, channelType, ref fValue, ref strValue); }
            catch (Exception)
            {
                return -1;
            }
        }
        /// <summary>
        /// Unlike the neighbouring wrappers this one has no try block, so exceptions from the back
        /// end reach the caller, including the NullReferenceException raised for a null back end.
        /// </summary>
        public short Read(int channelHandle, int channelType, ref short nLength, out byte[] rawData, short nBufLength)
        {
            return m_rdb.Read(channelHandle, channelType, ref nLength, out rawData, nBufLength);
        }

        public short Read(int channnelHandle, int channelType, ref float fValue, ref StringBuilder strValue)
        {
            try { return m_rdb.Read(channnelHandle, channelType, ref fValue, ref strValue); }
            catch (Exception)
            {
                return -1;
            }
        }
        /// <summary>
        /// nValue is set to zero first so that the out parameter is assigned on the exception path,
        /// where the catch returns -1.
        /// </summary>
        public short Read(int channnelHandle, int channelType, ref float fValue, out IntPtr nValue, int nBufLength)
        {
            nValue = new IntPtr(0);
            try { return m_rdb.Read(channnelHandle, channelType, ref fValue, out nValue, nBufLength); }
            catch (Exception) {
                return -1;
            }
        }
        #endregion 
        /// <summary>
        /// Errors are swallowed with no status, so after a failed batch returnValues holds whatever
        /// the back end wrote before failing, or its earlier contents.
        /// </summary>
        public void ReadMany(ref int[] rdbHandles, ref float[] returnValues, int startIndex, int endIndex)
        {
            try{ m_rdb.ReadMany(ref rdbHandles, ref returnValues, startIndex, endIndex); }
            catch (Exception) {
            }
        }



        #region Write
        /// <summary>
        /// The float is widened to double, which exposes its binary value: 0.1f arrives as about
        /// 0.100000001490116.
        /// </summary>
        public short Set(string ChannelName, float Value)
        {
            try{ return m_rdb.Set(ChannelName, Convert.ToDouble(Value)); }
            catch (Exception) {
                return -1;
            }
        }

        public short Set(string ChannelName, string Value)
        {
            try{ return m_rdb.Set(ChannelName, Value); }
            catch (Exception) {
                return -1;
            }
        }
        #endregion

        #region Get Handle
        /// <summary>
        /// Failures are swallowed, so handle and Type keep the values the caller passed in unless
        /// the back end changed them first. Seed them with values you can recognise afterwards.
        /// </summary>
        public void GetHandle(string ChanName, string FieldName, ref int handle, ref string Type)
        {
            try{ m_rdb.GetHandle(ChanName, FieldName, ref handle, ref Type); }
            catch (Exception) {
            }
        }
        #endregion GetHandle

        public string[] ListFields(int ChannelTypeNumber)
        {
            try{ return m_rdb.ListFields(ChannelTypeNumber); }
            catch (Exception) {
                return new string[1];
            }
        }

        #region Remote Channel Database
        #region GetHandle Overload
        public void GetHandle(string ChanName, string FieldName, ref int handle, ref short Type)
        {
            try{ m_rdb.GetHandle(ChanName, FieldName, ref handle, ref Type); }
            catch (Exception)
            {
            }
        }
        #endregion
        
        public short Get(string ChannelName, string Field, ref float fValue)
        {
            try{ return m_rdb.Get(ChannelName, Field, ref fValue); }
            catch (Exception) {
                return -1;
            };
        }
        public short Get(string ChannelName, string Field, ref string strValue)
        {
            try { return m_rdb.Get(ChannelName, Field, ref strValue); }
            catch (Exception)
            {
                return -1;
            }
        }
        public short Set(string ChannelName, string Field, float Value)
        {
            try{ return m_rdb.Set(ChannelName, Field, Convert.ToDouble(Value)); }
            catch (Exception) {
                return -1;
            }
        }
        public short Set(string ChannelName, string Field, string Value)
        {
            try{ return m_rdb.Set(ChannelName, Field, Value); }
            catch (Exception) {
                return -1;
            }
        }
        /// <summary>
        /// The value is widened to double in the same way as in Set.
        /// </summary>
        public short Write(int channelHandle, int channelType, float Value)
        {
            try{ return m_rdb.Write(channelHandle, channelType, Convert.ToDouble(Value)); }
            catch (Exception) {
                return -1;
            }
        }
        public short Write(int channelHandle, int channelType, string Value)
        {
            try { return m_rdb.Write(channelHandle, channelType, Value); }
            catch (Exception)
            {
                return -1;
            }
        }
        public short Write(int channelHandle, int channelType, byte[] Value, short len)
        {
            try{ return m_rdb.Write(channelHandle, channelType, Value, len); }
            catch (Exception) {
                return -1;
            }
        }
        #endregion
    }
}
