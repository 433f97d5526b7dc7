/*
 * Runs a TCP command server that follows the state of an RNDIS network link. Start creates the
 * Rndis object, subscribes to its state changes and checks the state once right away. When the
 * link is ready, a thread-pool worker listens on the current RNDIS address and hands each accepted
 * client to another pool thread. Each client sends one serialized Command; for protocol 2, its
 * Method name selects a new handler, and the handler's reply goes back before the connection
 * closes. Stop, or loss of the link, stops the listener, which ends the accept loop through an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NLog;
using OpenNETCF.WindowsCE;
using MiriTo.Host.BusinessObjects;
using MiriTo.Host.Dto;
using MiriTo.Host.Helpers;
using MiriTo.Common.BusinessObjects;

namespace MiriTo.Host
{
    public class TcpHost : IHost, IDisposable
    {
        private static readonly Logger logger = LogManager.GetLogger("TcpHost");

        #region Properties

        /// <summary>
        /// False before Start creates rndis and after Stop clears it; RndisOnStateChanged uses it
        /// to decide whether to start or stop the listener.
        /// </summary>
        public bool IsReady
        {
            get { return rndis != null && rndis.IsReady; }
        }

        public bool IsAutoMode
        {
            get { return rndis != null && rndis.IsAutoMode; }
        }
        private Rndis rndis;
        private TcpListener listener;

        #endregion

        // Command
        private readonly Dictionary<string, Func<CommandHandler>> cmdHandler_v2;
        // DTO
        private static int dtoId;
        /// <summary>
        /// Each read advances the shared counter before returning it, so the first read gives 1 and
        /// the next gives 2; reading it only to inspect it also uses up an id.
        /// </summary>
        public static int DtoId { get { return ++dtoId; } }
        public enum DtoState { Success = 0, Failure, Progress }
        /// <summary>
        /// Static map keyed by ids taken from DtoId, shared by every TcpHost instance.
        /// </summary>
        public static IDictionary<int, DtoState> DtoStatus = new Dictionary<int, DtoState>();

        public TcpHost()
        {
            // Maps Command.Method names to factories, so each request builds its own handler
            // object. Keys use the default case-sensitive comparer, and a duplicate name passed to
            // Add would throw during construction.
            cmdHandler_v2 = new Dictionary<string, Func<CommandHandler>>();
            /////////////////////////////////////////////////////
            /// Common
            cmdHandler_v2.Add("Unknown", () => new CmdUnknownMethod());
            cmdHandler_v2.Add("DeviceStatus", () => new CmdDeviceStatus());
            cmdHandler_v2.Add("FileInfo", () => new CmdGetFileInfo());
            cmdHandler_v2.Add("DeleteDeviceFile", () => new CmdDeleteDeviceFile());
            cmdHandler_v2.Add("CreateProcess", () => new CmdCreateProcess());
            cmdHandler_v2.Add("CreateDeviceDirectory", () => new CmdCreateDeviceDirectory());
            cmdHandler_v2.Add("DeleteDeviceDirectory", () => new CmdDeleteDeviceDirectory());
            cmdHandler_v2.Add("DeviceDirectoryItems", () => new CmdDeviceDirectoryItems());
            cmdHandler_v2.Add("CopyFileOnDevice", () => new CmdCopyFileOnDevice());
            /////////////////////////////////////////////////////
            cmdHandler_v2.Add("CopyFileFromDevice", () => new CmdCopyFileFromDevice2());
            cmdHandler_v2.Add("CopyFileToDevice", () => new CmdCopyFileToDevice2());
            cmdHandler_v2.Add("DeviceStatistics", () => new CmdDeviceStatistics2());
            cmdHandler_v2.Add("Probe", () => new CmdProbeById2());
            /// Asset & Probe
            cmdHandler_v2.Add("ProbeAssetPage", () => new CmdProbeAssetPage());
            cmdHandler_v2.Add("AssetPage", () => new CmdAssetPage());
            cmdHandler_v2.Add("ProbePage", () => new CmdProbePage());
            cmdHandler_v2.Add("AssetTable", () => new CmdAssetTable());
            cmdHandler_v2.Add("ImportDto", () => new CmdImportDto());
            cmdHandler_v2.Add("StatusDto", () => new CmdStatusDto());
        }

        /// <summary>
        /// Stops only if rndis is still set, because Dispose checks for that.
        /// </summary>
        ~TcpHost() 
        { 
            Dispose();
        }

        public void Dispose()
        {
            if (rndis != null)
            {
                Stop();
            }
        }

        public void Start()
        {
            logger.Debug("Start");

            // A second Start while running returns without creating another Rndis.
            if (rndis != null)
            {
                return;
            }

            // TcpManual mode uses the configured local IP and subnet; every other mode uses the
            // parameterless constructor.
            rndis = (AppConf.PCSyncMode == PCSyncMode.TcpManual) 
                ? new Rndis(AppConf.PCSyncLocalIP, AppConf.PCSyncSubnet) 
                : new Rndis();

            rndis.StateChanged += new DeviceNotification(RndisOnStateChanged);
            rndis.Start();

            // A link that is already ready starts the listener here, without waiting for a
            // StateChanged event.
            RndisOnStateChanged();
        }

        public void Stop()
        {
            logger.Debug("Stop");
            if (rndis == null)
            {
                return;
            }
            
            // Stopping the listener makes the blocked AcceptTcpClient throw, which ends the accept
            // loop on its pool thread.
            StopTcpListener();

            try
            {
                // Removal with a new delegate instance works because delegates compare by target
                // and method. Errors from unsubscribing or disposing are swallowed, so rndis is
                // still cleared.
                rndis.StateChanged -= new DeviceNotification(RndisOnStateChanged);
                rndis.Dispose();
            }
            catch
            {
            }

            rndis = null;
        }

        private void RndisOnStateChanged()
        {
            logger.Debug("RndisOnStateChanged|IsReady|" + IsReady);
            if (IsReady)
            {
                // The accept loop blocks until the listener stops, so it runs on a pool thread.
                // Repeated ready notifications return early in StartTcpListener while a listener
                // exists.
                ThreadPool.QueueUserWorkItem(StartTcpListener);
            }
            else
            {
                StopTcpListener();
            }
        }

        private void StartTcpListener(object obj)
        {
            if (listener != null)
            {
                return;
            }

            try
            {
                logger.Debug("StartTcpListener");
                // Binds only to the current RNDIS address, not to all interfaces. If Parse throws,
                // listener stays null, so a later ready notification can try again.
                listener = new TcpListener(IPAddress.Parse(Rndis.CurrentIpAddress), NetConfig.TcpCmdPort);
                listener.Start();

                // The loop exits only by an exception, such as the one raised when StopTcpListener
                // stops the listener.
                while (true)
                {
                    logger.Debug("StartTcpListener|AcceptTcpClient");
                    TcpClient client = listener.AcceptTcpClient();
                    ThreadPool.QueueUserWorkItem(HandleClient, client);
                }
            }
            catch (Exception ex)
            {
                logger.Error("StartTcpListener|Exception|" + ex.Message);
                logger.Error("StartTcpListener|Exception|" + ex.StackTrace);
            }

            logger.Debug("StartTcpListener|Done");
        }

        private void StopTcpListener()
        {
            if (listener == null)
            {
                return;
            }

            try
            {
                logger.Debug("StopTcpListener");
                listener.Stop();
            }
            catch (Exception ex)
            {
                logger.Error("StopTcpListener|Exception|" + ex.Message);
                logger.Error("StopTcpListener|Exception|" + ex.StackTrace);
            }

            // Cleared even if Stop threw, so the next ready notification can create a fresh
            // listener.
            listener = null;
            logger.Debug("StopTcpListener|Done");
        }

        private void HandleClient(object obj)
        {
            TcpClient client = obj as TcpClient;
            if (client == null)
            {
                return;
            }

            try
            {
                logger.Debug("HandleClient|" + client.Client.RemoteEndPoint);
                Command cmd = new Command();

                using (MemoryStream stream = new MemoryStream())
                {
                    // The whole request is collected into memory first and then deserialized in
                    // one pass.
                    client.GetStream().Receive(stream);
                    cmd.Deserialize(stream.ToArray());
                }

                int protocol = cmd.GetIntOrDefault("Protocol");
                logger.Debug(String.Format("HandleClient|Protocol {0}|Command {1}|TaskId {2}", protocol, cmd.Method, cmd.TaskId));
                
                // Any other protocol value gets no reply; the connection is closed below.
                if (protocol == 2)
                {
                    Handle_v2(cmd, client.GetStream());
                }
            }
            catch (Exception ex)
            {
                logger.Error("HandleClient|Exception|" + ex.Message);
                logger.Error("HandleClient|Exception|" + ex.StackTrace);
            }

            // Закрываем и освобождаем ресурсы
            try
            {
                // Runs after success and after a logged failure alike, so each connection serves
                // exactly one request.
                client.GetStream().Close();
                client.Close();
                client = null;
            }
            catch (Exception ex)
            {
                logger.Error("HandleClient|Exception|" + ex.Message);
                logger.Error("HandleClient|Exception|" + ex.StackTrace);
            }
        }

        //################################################################################
        //-------------------------------------------------------------- Protocol_v2 Layer
        //################################################################################
        private void Handle_v2(Command cmd, NetworkStream stream)
        {
            // Обработка команды
            Command ack = cmdHandler_v2[cmd.Method]().Execute(cmd);

            // An unknown Method makes the dictionary lookup above throw KeyNotFoundException,
            // which HandleClient logs, and the client gets no reply. The reply carries protocol 2
            // and the request's TaskId so the client can match it to its request.
            ack["Protocol"] = "2";
            ack["TaskId"] = cmd.TaskId;

            // Отправка ответа на команду
            stream.Send(ack.ToByteArray());
            // Logged after the send, so a failed send skips this line and is logged by
            // HandleClient instead.
            logger.Debug(String.Format("Handle_v2|Execute|TaskId {0}|Command {1}|Ack {2}", cmd.TaskId, cmd.Method, ack["Ack"]));
        }
    }
}
