/*
 * Keeps a static pool of TCP connections to an engine on the local machine, one or more per
 * company id, and exchanges fixed-layout binary messages over them. Each request method takes an
 * idle handle for its company through GetHandle, which opens and initialises a new connection when
 * none is idle. It then sends a marshalled header followed by a marshalled parameter struct and
 * reads the reply with GetDataFromSocket, which also hands the handle back to the pool. A handle
 * whose exchange breaks off before its reply is read is closed and removed by DropHandle. One lock
 * serialises pool access, and each handle keeps its own sequence counter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Focus.Common.DataStructs;
using Focus.DashBoard.BL;
using Focus.DashBoard.DataStructs;
using Focus.Masters.DataStructs;
using System.Net.Sockets;
using System.Configuration;
using Newtonsoft.Json;
using Focus.HRMS.Repository.ModelRepository;
using HrmsApi.Controllers;
using Google.Apis.Dialogflow.v2.Data;
using System.Net.Http;
using System.Web;
using System.Web.Mvc;
using System.IO;
using System.Web.UI.WebControls;
using System.Web.UI;
using FWebControls;
using VelmeTra.Models;

namespace VelmeTra.Models
{
    /// <summary>
    /// Holds no instance state: everything lives in the static pool and lock below, which all
    /// callers in the process share.
    /// </summary>
    public class Pronghorn
    {
        /// <summary>
        /// Pool of open connections, possibly several for the same company; null until the first
        /// InitializeSocket call creates it. Only handles whose initialisation succeeded are added,
        /// so every pooled handle has USESOCKET set.
        /// </summary>
        private static List<SocketHandle> lstSoc;
        /// <summary>
        /// Guards reads and changes of lstSoc in GetSocketFlag, USESOCKET, GetHandle and
        /// DropHandle. InitializeSocket does not take it itself but runs under it when GetHandle
        /// calls it.
        /// </summary>
        private static object m_Lock = new object();

        /// <summary>
        /// Opens and initialises a new connection for a company. If bInitializing is true and the
        /// pool already exists, any pooled handle for the company, busy or idle, makes it set bInit
        /// to true and return null without connecting. Otherwise it returns the handle whether or
        /// not InitSocket succeeded: bInit carries the outcome, and only a successful handle joins
        /// the pool with USESOCKET set.
        /// </summary>
        public static SocketHandle InitializeSocket(int iCompId, InitFlags objFlags, ref bool bInit, bool bInitializing = true)
        {
            // The duplicate check is skipped when the list is first created, since the pool is
            // empty then.
            if (lstSoc == null) lstSoc = new List<SocketHandle>();
            else if (bInitializing)
            {
                if (lstSoc.Exists(p => p.CompId == iCompId))
                {
                    bInit = true;
                    return null;
                }
            }
            SocketHandle sh = new SocketHandle();
            sh.CompId = iCompId;
            sh.InUse = false;
            // Starts at 1, the same Seq the initialise message uses. The first request then also
            // sends 1 and leaves the counter at 2.
            sh.iSeq = 1;
            sh.SocketFlags = objFlags;
            // Created unconnected; InitSocket connects it.
            sh.m_Socket = new Socket(SocketType.Stream, ProtocolType.Tcp);

            // A failed attempt leaves USESOCKET at its default false, which GetHandle checks to
            // close the socket and refuse the handle.
            bInit = InitSocket(sh.m_Socket, objFlags, 0, iCompId);
            if (bInit)
            {
                sh.USESOCKET = true;
                lstSoc.Add(sh);
            }
            return sh;
        }

        /* Method to get the Flag for Document Initialization*/
        public static InitFlags GetInitFlags(int iCompId)
        {
            InitFlags objFlags = new InitFlags();
            // Every named flag is zero whatever the company id, so each new connection is
            // initialised with the same flags. Batches copies Links after the chained assignment,
            // so it is zero as well.
            objFlags.Links = objFlags.Masters = objFlags.Preferences = objFlags.Pricebooks = objFlags.Reservations = objFlags.VoucherWizard = objFlags.IBals = 0;
            objFlags.Batches = objFlags.Links;
            return objFlags;
        }

        /// <summary>
        /// Returns the flags of the first idle pooled handle for the company. It returns a default
        /// InitFlags when the pool is missing or empty, or holds only busy handles for that
        /// company.
        /// </summary>
        public static InitFlags GetSocketFlag(int iCompId)
        {
            SocketHandle sh = null;
            lock (m_Lock)
            {
                if (lstSoc != null)
                {
                    if (lstSoc.Count > 0)
                    {
                        // Uses the same first-idle-handle choice as USESOCKET and GetHandle, but
                        // only reads the handle and does not mark it busy.
                        SocketHandle[] shList = lstSoc.Where(p => p.CompId == iCompId && !p.InUse).ToArray();
                        if (shList.Length > 0)
                            sh = shList[0];
                    }
                }
            }
            // Read outside the lock; the handle stays in the pool.
            if (sh != null)
                return sh.SocketFlags;
            else
                return new InitFlags();
        }

        /// <summary>
        /// Because only successfully initialised handles are pooled, true means an idle connection
        /// for the company existed at the moment of the check. False covers both no connection and
        /// every connection busy.
        /// </summary>
        public static bool USESOCKET(int iCompId)
        {
            SocketHandle sh = null;
            lock (m_Lock)
            {
                if (lstSoc != null)
                {
                    if (lstSoc.Count > 0)
                    {
                        SocketHandle[] shList = lstSoc.Where(p => p.CompId == iCompId && !p.InUse).ToArray();
                        if (shList.Length > 0)
                            sh = shList[0];
                    }
                }
            }
            if (sh != null)
                return sh.USESOCKET;
            else
                return false;
        }

        /// <summary>
        /// Takes an idle handle for the company and marks it busy, creating a new one when none is
        /// idle. The search-or-create runs inside the lock, so two GetHandle calls never pick the
        /// same idle handle, though a new connection's network handshake also runs while the lock
        /// is held. Returns null when a new connection cannot be initialised; the caller owns the
        /// handle until GetDataFromSocket sets InUse back to false.
        /// </summary>
        private static SocketHandle GetHandle(int iCompId)
        {
            SocketHandle sh = null;
            bool bInit = false;
            lock (m_Lock)
            {
                if (lstSoc != null && lstSoc.Count > 0)
                {
                    SocketHandle[] shList = lstSoc.Where(p => p.CompId == iCompId && !p.InUse).ToArray();
                    if (shList.Length > 0)
                        sh = shList[0];
                    else
                    {
                        InitFlags objFlags = GetInitFlags(iCompId);
                        // bInitializing false skips the existing-handle check, so a company whose
                        // handles are all busy gets an extra connection, and the pool can grow
                        // with concurrent requests per company.
                        sh = InitializeSocket(iCompId, objFlags, ref bInit, false);
                    }
                }
                else
                {
                    InitFlags objFlags = GetInitFlags(iCompId);
                    sh = InitializeSocket(iCompId, objFlags, ref bInit, false);
                }
                // A new handle whose engine could not be reached or initialised is not handed out.
                if (!sh.USESOCKET)
                {
                    // This handle was never added to the pool, so closing its socket here leaves
                    // nothing else referring to it.
                    sh.m_Socket.Close();
                    return null;
                }
                // A new handle is already in the pool with InUse false, so it is marked busy
                // before the lock is released, keeping other callers from taking it.
                sh.InUse = true;
            }

            return sh;
        }

        /// <summary>
        /// Closes the socket of a handle whose exchange broke off and takes the handle out of the pool, so that no
        /// later request reads what is left of the broken exchange.
        /// </summary>
        private static void DropHandle(SocketHandle sh)
        {
            lock (m_Lock)
                lstSoc.Remove(sh);
            // Closed outside the lock, once the handle can no longer be found in the pool.
            sh.m_Socket.Close();
        }

        /// <summary>
        /// Reads one reply, a header followed by Size bytes of body, and sets iRetCode from the
        /// header's Code. Once the reply is fully read it sets InUse to false, which returns the
        /// handle to the pool. Returns null for an empty body. If the engine closes the connection,
        /// a SocketException with ConnectionReset is raised, and callers answer it with DropHandle.
        /// </summary>
        private static byte[] GetDataFromSocket(SocketHandle sh, ref int iRetCode)
        {
            FocusMessageHeader objRetH = new FocusMessageHeader();

            int size = Marshal.SizeOf(objRetH);
            Byte[] buffer = new Byte[30];

            // The header comes from a single Receive of at most its marshalled size into a 30-byte
            // buffer. Socket.Receive rejects a count larger than the buffer, so the header struct
            // must marshal to 30 bytes or fewer.
            size = sh.m_Socket.Receive(buffer, size, SocketFlags.None);
            // A 0-byte read means the engine closed the connection before sending a header.
            if (size == 0)
                throw new SocketException((int)SocketError.ConnectionReset);

            IntPtr destPtr = IntPtr.Zero;
            // Copies the received bytes to unmanaged memory so PtrToStructure can lay them out as
            // the header; the block is freed right after.
            destPtr = Marshal.AllocHGlobal(size);
            Marshal.Copy(buffer, 0, destPtr, size);

            Marshal.PtrToStructure(destPtr, objRetH);
            Marshal.FreeHGlobal(destPtr);

            try
            {
                // A Code that does not convert to int leaves iRetCode at 0, which GetChildIDs then
                // reads as the flag bit being clear.
                iRetCode = Convert.ToInt32(objRetH.Code);
            }
            catch (Exception eRetCode)
            {
                iRetCode = 0;
            }

            size = objRetH.Size;
            // With no body left to read, the handle can go back to the pool at once.
            if (size == 0)
            {
                sh.InUse = false;
                return null;
            }

            buffer = new Byte[size];
            int iTotalReceived = sh.m_Socket.Receive(buffer, size, SocketFlags.None);
            // Receive may return fewer bytes than asked, so the loop keeps filling the rest of the
            // buffer until Size bytes are in. For example, with Size 500 and a first read of 320
            // bytes, the next call asks for 180 bytes at offset 320.
            while (iTotalReceived < objRetH.Size)
            {
                int iReceived = sh.m_Socket.Receive(buffer, iTotalReceived, size - iTotalReceived, SocketFlags.None);
                // 0 bytes: the engine closed the connection before the whole body arrived.
                if (iReceived == 0)
                    throw new SocketException((int)SocketError.ConnectionReset);
                iTotalReceived += iReceived;
            }

            // Released only after the whole body is read, so the next request on this socket
            // starts at a fresh header.
            sh.InUse = false;
            return buffer;
        }

        /// <summary>
        /// Connects to the engine on the local machine and sends the initialise message: a header
        /// with Code 2 followed by a cInitialiseServerParams holding the company id, flags,
        /// per-company connection string, user and password. Returns false only when the connection
        /// attempt fails. Once connected it returns true whatever the reply holds, and it throws
        /// SocketException if the engine closes the connection before replying.
        /// </summary>
        private static bool InitSocket(Socket s, InitFlags objFlags, int iMaxProd, int iCompId)
        {
            try
            {
                s.Connect("127.0.0.1", 8010);
            }
            catch (Exception ex)
            {
                return false;
            }

            String sCon = System.Configuration.ConfigurationManager.ConnectionStrings["DefaultConnectionF"].ToString();
            // The per-company database name: "Focus8" and the company code, the id in base 36 (1 gives
            // "Focus8001", 46 gives "Focus801A").
            String sDB = String.Format("Focus8{0}", Focus.HRMS.DS.Helper.GetCompanyCodeById(iCompId));
            // Every occurrence of "Focus8010" in the configured string is replaced by the
            // company's database name; without that text the string is sent unchanged.
            sCon = sCon.Replace("Focus8010", sDB);

            // User and password are sent inside the initialise message as UTF-8 bytes.
            var user = WebConfig.User;
            var pass = WebConfig.Password;

            Byte[] b = Encoding.UTF8.GetBytes(sCon);
            Byte[] bUser = Encoding.UTF8.GetBytes(user);
            Byte[] bPass = Encoding.UTF8.GetBytes(pass);
            cInitialiseServerParams objInitS = new cInitialiseServerParams();
            objInitS.nCoId = iCompId;
            // The text fields are fixed byte arrays of 200, 30 and 30 bytes. Array.Copy throws
            // ArgumentException when a UTF-8 text is longer, and a shorter text leaves the rest
            // zero-filled.
            objInitS.szConnectionString = new Byte[200];
            objInitS.InitFlag = objFlags;
            Array.Copy(b, objInitS.szConnectionString, b.Length);
            objInitS.szUser = new Byte[30];
            Array.Copy(bUser, objInitS.szUser, bUser.Length);
            objInitS.szPass = new Byte[30];
            Array.Copy(bPass, objInitS.szPass, bPass.Length);
            // Marshalled through unmanaged memory to get the exact byte layout Marshal gives the
            // struct; the header is built the same way below.
            int size = Marshal.SizeOf(objInitS);
            Byte[] cBuff = new Byte[size];
            IntPtr destPtr = IntPtr.Zero;
            destPtr = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr(objInitS, destPtr, false);
            Marshal.Copy(destPtr, cBuff, 0, size);
            Marshal.FreeHGlobal(destPtr);

            FocusMessageHeader objH = new FocusMessageHeader();
            objH.Code = 2;   //FOCUS_Initialise
            objH.CoId = (uint)iCompId;
            objH.Id = 0x11000220;
            // Tells the engine how many body bytes follow the header.
            objH.Size = size;
            objH.Seq = 1;


            int sizeH = Marshal.SizeOf(objH);
            Byte[] hBuff = new Byte[sizeH];
            destPtr = Marshal.AllocHGlobal(sizeH);
            Marshal.StructureToPtr(objH, destPtr, false);
            Marshal.Copy(destPtr, hBuff, 0, sizeH);
            Marshal.FreeHGlobal(destPtr);

            // The wire message is the header bytes followed directly by the body bytes; each
            // request method below builds its message the same way.
            Byte[] cInitMes = new Byte[size + sizeH];

            Array.Copy(hBuff, 0, cInitMes, 0, hBuff.Length);
            Array.Copy(cBuff, 0, cInitMes, sizeH, cBuff.Length);
            s.Send(cInitMes);
            FocusMessageHeader objRetH = new FocusMessageHeader();

            size = Marshal.SizeOf(objRetH);
            Byte[] buffer = new Byte[30];

            // Read like GetDataFromSocket but without a pooled handle. The body is read and
            // discarded so the socket sits at a message boundary for the first request.
            size = s.Receive(buffer, size, SocketFlags.None);
            if (size == 0)
                throw new SocketException((int)SocketError.ConnectionReset);

            IntPtr retPtr = IntPtr.Zero;
            retPtr = Marshal.AllocHGlobal(size);
            Marshal.Copy(buffer, 0, retPtr, size);

            Marshal.PtrToStructure(retPtr, objRetH);
            Marshal.FreeHGlobal(retPtr);

            size = objRetH.Size;
            if (size > 0)
            {
                buffer = new Byte[size];
                int iTotalReceived = s.Receive(buffer, size, SocketFlags.None);
                while (iTotalReceived < objRetH.Size)
                {
                    int iReceived = s.Receive(buffer, iTotalReceived, objRetH.Size - iTotalReceived, SocketFlags.None);
                    // 0 bytes: the engine closed the connection before the whole body arrived.
                    if (iReceived == 0)
                        throw new SocketException((int)SocketError.ConnectionReset);
                    iTotalReceived += iReceived;
                }
            }
            return true;
        }

        /* Method to get Tag Names */
        public static string GetTagNamesPH(int iCompId)
        {
            SocketHandle sh = null;
            // Sends a Code 63 request with iFlags 0 and returns the whole reply body decoded as
            // UTF-8. Returns null when no connection can be had and an empty string when the body
            // is empty. Unlike GetSearchMasters, it keeps any NUL bytes in the string.
            sh = GetHandle(iCompId);
            if (sh == null)
                return null;
            // Becomes true once GetDataFromSocket has returned the handle to the pool. After that
            // another request may be using the handle, so the catch must not close it.
            bool bReplyRead = false;
            try
            {

                FocusMessageHeader h = new FocusMessageHeader();
                h.Id = 285705760;
                // Post-increment: the request carries the current value and the counter moves on,
                // so 1 is sent and 2 is stored.
                h.Seq = sh.iSeq++;
                h.CoId = (uint)iCompId;
                h.Code = 63;
                TagNamesParam tp = new TagNamesParam();
                tp.iFlags = 0;
                // Set before the header is marshalled, from the body's marshalled size.
                h.Size = Marshal.SizeOf(tp);
                int size = Marshal.SizeOf(tp);
                byte[] message = new Byte[size];
                IntPtr destPtr = IntPtr.Zero;
                destPtr = Marshal.AllocHGlobal(size);
                Marshal.StructureToPtr(tp, destPtr, false);
                Marshal.Copy(destPtr, message, 0, size);
                Marshal.FreeHGlobal(destPtr);

                int sizeH = Marshal.SizeOf(h);
                Byte[] messageH = new Byte[sizeH];
                destPtr = Marshal.AllocHGlobal(sizeH);
                Marshal.StructureToPtr(h, destPtr, false);
                Marshal.Copy(destPtr, messageH, 0, sizeH);
                Marshal.FreeHGlobal(destPtr);

                Byte[] cMes = new Byte[size + sizeH];

                Array.Copy(messageH, 0, cMes, 0, messageH.Length);
                Array.Copy(message, 0, cMes, sizeH, message.Length);
                sh.m_Socket.Send(cMes);

                int iRetCode = 0;
                byte[] byStatus = GetDataFromSocket(sh, ref iRetCode);
                bReplyRead = true;
                if (byStatus == null)
                    return string.Empty;

                string szOutMessage = new string(Encoding.UTF8.GetChars(byStatus));
                return szOutMessage;
            }
            catch
            {
                // Until its reply is read the handle is this request's: a request that breaks off drops it.
                if (!bReplyRead)
                    DropHandle(sh);
                // Rethrown after cleanup, so callers see the original exception.
                throw;
            }
        }

        /* Method to get the child tags for a given tag */
        public static string GetChildIDs(int iCompId, int iMasterTypeId, string sName)
        {
            SocketHandle sh = null;
            // Sends a Code 64 request for tree 0, a master type and a name. The body is returned
            // as text only when bit 0x01000000 of the reply code is set.
            sh = GetHandle(iCompId);
            if (sh == null)
                return null;
            bool bReplyRead = false;
            try
            {

                FocusMessageHeader h = new FocusMessageHeader();
                h.Id = 285705760;
                h.Seq = sh.iSeq++;
                h.CoId = (uint)iCompId;
                h.Code = 64;                   //FOCUS_GetHeirarchy
                GetHeirarchyParam tp = new GetHeirarchyParam();
                tp.iTree = 0;
                tp.iMasterType = iMasterTypeId;
                tp.szName = new char[100];
                // szName holds 100 chars. A longer sName makes Array.Copy throw, and a null sName
                // throws on ToCharArray; either happens before sending and inside the try, so the
                // handle is dropped.
                Array.Copy(sName.ToCharArray(), tp.szName, sName.Length);

                h.Size = Marshal.SizeOf(tp);
                int size = Marshal.SizeOf(tp);
                byte[] message = new Byte[size];
                IntPtr destPtr = IntPtr.Zero;
                destPtr = Marshal.AllocHGlobal(size);
                Marshal.StructureToPtr(tp, destPtr, false);
                Marshal.Copy(destPtr, message, 0, size);
                Marshal.FreeHGlobal(destPtr);

                int sizeH = Marshal.SizeOf(h);
                Byte[] messageH = new Byte[sizeH];
                destPtr = Marshal.AllocHGlobal(sizeH);
                Marshal.StructureToPtr(h, destPtr, false);
                Marshal.Copy(destPtr, messageH, 0, sizeH);
                Marshal.FreeHGlobal(destPtr);

                Byte[] cMes = new Byte[size + sizeH];

                Array.Copy(messageH, 0, cMes, 0, messageH.Length);
                Array.Copy(message, 0, cMes, sizeH, message.Length);


                sh.m_Socket.Send(cMes);

                int iRetCode = 0;
                byte[] byStatus = GetDataFromSocket(sh, ref iRetCode);
                bReplyRead = true;
                // For example, code 0x01000003 has the bit set and returns the text, while
                // 0x00000003 gives an empty string even when a body arrived.
                if (byStatus == null || ((iRetCode & 0x01000000) == 0))
                    return string.Empty;

                string szOutMessage = new string(Encoding.UTF8.GetChars(byStatus));
                return szOutMessage;
            }
            catch
            {
                // Until its reply is read the handle is this request's: a request that breaks off drops it.
                if (!bReplyRead)
                    DropHandle(sh);
                throw;
            }
        }



        /* Method to Get Masters Details of the specified ID 
         * Called for PriceBook, Approval, Journeys and Vehicle
        */
        public static MastersGetRetParam MasterGetDetails(int iMasterTypeId, int iMasterId, int iCompId)
        {
            SocketHandle sh = null;

            // Sends a Code 15 request for one master by type and id. The result is a
            // MastersGetRetParam laid out from the start of the reply body, or null when no handle
            // is available or the body is empty.
            sh = GetHandle(iCompId);
            if (sh == null)
                return null;
            bool bReplyRead = false;
            try
            {

                FocusMessageHeader h = new FocusMessageHeader();
                h.Id = 285705760;
                h.Seq = sh.iSeq++;
                h.CoId = (uint)iCompId;
                h.Code = 15;                   //FOCUS_MasterGet 
                MastersGetMasterParam tp = new MastersGetMasterParam();
                tp.iMasterType = iMasterTypeId;
                tp.iMasterId = iMasterId;
                h.Size = Marshal.SizeOf(tp);
                int size = Marshal.SizeOf(tp);
                byte[] message = new Byte[size];
                IntPtr destPtr = IntPtr.Zero;
                destPtr = Marshal.AllocHGlobal(size);
                Marshal.StructureToPtr(tp, destPtr, false);
                Marshal.Copy(destPtr, message, 0, size);
                Marshal.FreeHGlobal(destPtr);

                int sizeH = Marshal.SizeOf(h);
                Byte[] messageH = new Byte[sizeH];
                destPtr = Marshal.AllocHGlobal(sizeH);
                Marshal.StructureToPtr(h, destPtr, false);
                Marshal.Copy(destPtr, messageH, 0, sizeH);
                Marshal.FreeHGlobal(destPtr);

                Byte[] cMes = new Byte[size + sizeH];

                Array.Copy(messageH, 0, cMes, 0, messageH.Length);
                Array.Copy(message, 0, cMes, sizeH, message.Length);


                sh.m_Socket.Send(cMes);

                int iRetCode = 0;
                byte[] byStatus = GetDataFromSocket(sh, ref iRetCode);
                bReplyRead = true;
                if (byStatus == null)
                    return null;

                MastersGetRetParam objRetP = new MastersGetRetParam();

                size = Marshal.SizeOf(objRetP);
                IntPtr res = IntPtr.Zero;
                res = Marshal.AllocHGlobal(size);
                // Copies exactly the struct's marshalled size from the body, so a shorter body
                // makes Marshal.Copy throw. The reply has already been read by then, so the handle
                // is not dropped.
                Marshal.Copy(byStatus, 0, res, size);

                Marshal.PtrToStructure(res, objRetP);
                Marshal.FreeHGlobal(res);

                return objRetP;
            }
            catch
            {
                // Until its reply is read the handle is this request's: a request that breaks off drops it.
                if (!bReplyRead)
                    DropHandle(sh);
                throw;
            }
        }

        /* Method to get the PriceBook details for products, jobs, approval and vehicle */
        public static decimal GetPriceBookVal(int iProd, int iAcc, int iLocationId, int iDate, int iCurrency, int iUnit, bool bPriceBookType, int iIndex, decimal dQty, bool bExpandProd, bool bExpandAcc, bool bExpandTag, bool bConvertUnit, int iCompId)
        {
            SocketHandle sh = null;

            // Sends a Code 19 price-book query and returns dRate as a decimal. It returns 0 when
            // no handle is available or the body is empty, which callers cannot tell apart from a
            // real zero rate.
            sh = GetHandle(iCompId);
            if (sh == null)
                return 0;
            bool bReplyRead = false;
            try
            {

                FocusMessageHeader h = new FocusMessageHeader();
                h.Id = 285705760;
                h.Seq = sh.iSeq++;
                h.CoId = (uint)iCompId;
                h.Code = 19;
                PriceBookParam objParam = new PriceBookParam();
                objParam.iProductId = iProd;
                objParam.iAccountId = iAcc;
                objParam.iLocationId = iLocationId;
                objParam.iStartDate = iDate;
                objParam.iCurrency = iCurrency;
                objParam.iUnit = iUnit;
                // bPriceBookType travels as the int 1 or 0, while the expand and convert flags are
                // assigned as bools.
                objParam.bPriceBookType = bPriceBookType == true ? 1 : 0;
                objParam.iIndex = iIndex;
                // The quantity goes over the wire as a double, so decimal digits beyond double
                // precision are lost.
                objParam.dQty = Convert.ToDouble(dQty);
                objParam.bExpandProduct = bExpandProd;
                objParam.bExpandAccount = bExpandAcc;
                objParam.bExpandTag = bExpandTag;
                objParam.bConvertUnits = bConvertUnit;
                h.Size = Marshal.SizeOf(objParam);
                int size = Marshal.SizeOf(objParam);
                byte[] message = new Byte[size];
                IntPtr destPtr = IntPtr.Zero;
                destPtr = Marshal.AllocHGlobal(size);
                Marshal.StructureToPtr(objParam, destPtr, false);
                Marshal.Copy(destPtr, message, 0, size);
                Marshal.FreeHGlobal(destPtr);

                int sizeH = Marshal.SizeOf(h);
                Byte[] messageH = new Byte[sizeH];
                destPtr = Marshal.AllocHGlobal(sizeH);
                Marshal.StructureToPtr(h, destPtr, false);
                Marshal.Copy(destPtr, messageH, 0, sizeH);
                Marshal.FreeHGlobal(destPtr);

                Byte[] cMes = new Byte[size + sizeH];

                Array.Copy(messageH, 0, cMes, 0, messageH.Length);
                Array.Copy(message, 0, cMes, sizeH, message.Length);
                sh.m_Socket.Send(cMes);

                int iRetCode = 0;
                message = GetDataFromSocket(sh, ref iRetCode);
                bReplyRead = true;
                if (message == null)
                    return 0;

                PriceBookRetParam objRetP = new PriceBookRetParam();
                size = Marshal.SizeOf(objRetP);
                IntPtr res = IntPtr.Zero;
                res = Marshal.AllocHGlobal(size);
                Marshal.Copy(message, 0, res, size);

                Marshal.PtrToStructure(res, objRetP);
                Marshal.FreeHGlobal(res);

                return Convert.ToDecimal(objRetP.dRate);
            }
            catch
            {
                // Until its reply is read the handle is this request's: a request that breaks off drops it.
                if (!bReplyRead)
                    DropHandle(sh);
                throw;
            }
        }

        /* Method to get the Products, Accounts, Tags, Vehicle and Approval that matches with search string */
        public static List<string> GetSearchMasters(int iMasterTypeId, string strSearchString, int iGroupId, int iCompId)
        {
            SocketHandle sh = null;
            // Sends a Code 17 search for masters of a type within a group that match a search
            // string, asking for at most 100 results through nMaxPull. It returns the
            // backtick-separated entries of the reply.
            sh = GetHandle(iCompId);
            if (sh == null)
                return null;
            bool bReplyRead = false;
            try
            {


                FocusMessageHeader h = new FocusMessageHeader();
                h.Id = 285705760;
                h.Seq = sh.iSeq++;
                h.CoId = (uint)iCompId;
                h.Code = 17;                   //FOCUS_MasterFindForward 
                MasterSearchString objMaster = new MasterSearchString();
                objMaster.iMasterTypeId = iMasterTypeId;
                objMaster.iGroupId = iGroupId;
                objMaster.nMaxPull = 100;
                objMaster.szSearch = new char[100];
                // Has the same 100-char limit as GetChildIDs: longer or null search text throws
                // before sending, and the handle is dropped.
                Array.Copy(strSearchString.ToCharArray(), objMaster.szSearch, strSearchString.Length);

                h.Size = Marshal.SizeOf(objMaster);
                int size = Marshal.SizeOf(objMaster);
                byte[] message = new Byte[size];
                IntPtr destPtr = IntPtr.Zero;
                destPtr = Marshal.AllocHGlobal(size);
                Marshal.StructureToPtr(objMaster, destPtr, false);
                Marshal.Copy(destPtr, message, 0, size);
                Marshal.FreeHGlobal(destPtr);

                int sizeH = Marshal.SizeOf(h);
                Byte[] messageH = new Byte[sizeH];
                destPtr = Marshal.AllocHGlobal(sizeH);
                Marshal.StructureToPtr(h, destPtr, false);
                Marshal.Copy(destPtr, messageH, 0, sizeH);
                Marshal.FreeHGlobal(destPtr);

                Byte[] cMes = new Byte[size + sizeH];

                Array.Copy(messageH, 0, cMes, 0, messageH.Length);
                Array.Copy(message, 0, cMes, sizeH, message.Length);

                sh.m_Socket.Send(cMes);

                int iRetCode = 0;
                byte[] byStatus = GetDataFromSocket(sh, ref iRetCode);
                bReplyRead = true;

                if (byStatus == null)
                    return null;

                string szOutMessage = new String(Encoding.UTF8.GetChars(byStatus));
                // The text is cut at the first NUL so padding after the data is not split; for
                // example, "Cash`Bank\0\0" gives "Cash" and "Bank". A NUL at position 0 is not cut
                // because iIndex must be above 0, so such a body yields a single element holding
                // the whole text.
                int iIndex = szOutMessage.IndexOf('\0');
                if (iIndex > 0)
                    szOutMessage = szOutMessage.Remove(iIndex);

                List<string> lstOutput = new List<string>();
                string[] szTemp = szOutMessage.Split('`');
                lstOutput.AddRange(szTemp);

                return lstOutput;
            }
            catch
            {
                // Until its reply is read the handle is this request's: a request that breaks off drops it.
                if (!bReplyRead)
                    DropHandle(sh);
                throw;
            }
        }

        /// <summary>
        /// One pooled connection. GetHandle sets InUse and GetDataFromSocket clears it; iSeq is the
        /// next request sequence number. SocketFlags are the flags used at initialisation, and
        /// USESOCKET records whether initialisation succeeded.
        /// </summary>
        public class SocketHandle
        {
            public SocketHandle()
            {
                iSeq = 1;
                InUse = false;
                m_Socket = null;
            }

            public int CompId { get; set; }
            public Socket m_Socket { get; set; }
            public bool InUse { get; set; }
            public uint iSeq { get; set; }
            public InitFlags SocketFlags { get; set; }
            public bool USESOCKET { get; set; }
        }
    }

    /// <summary>
    /// A tag name paired with its numeric id, both set together through the constructor.
    /// </summary>
    public class CTagDetails
    {
        public string name { get; set; }
        public int id { get; set; }

        public CTagDetails(string n, int i)
        {
            name = n;
            id = i;
        }
    }
}
