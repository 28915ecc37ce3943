/*
 * Watches WMI for USB controller-device instances being created or deleted, and forwards those
 * events to handlers the caller supplies. AddUSBEventWatcher starts up to two watchers in the
 * root\CIMV2 namespace with the given polling interval. RemoveUSBEventWatcher stops and disposes
 * whichever watchers exist and resets both fields to null, so calling it again does nothing.
 */
using System;
using System.Management;

namespace Splash.IO.PORTS
{
    /// <summary>
    /// USB设备插拔监视（WMI Win32_USBControllerDevice）
    /// </summary>
    public class USB
    {
        #region 监视器
        private ManagementEventWatcher insertWatcher = null;
        private ManagementEventWatcher removeWatcher = null;
        #endregion

        /// <summary>
        /// 添加USB插入、拔出事件监视
        /// </summary>
        /// <param name="insertHandler">插入事件</param>
        /// <param name="removeHandler">拔出事件</param>
        /// <param name="within">查询间隔</param>
        /// <returns></returns>
        public bool AddUSBEventWatcher(EventArrivedEventHandler insertHandler, EventArrivedEventHandler removeHandler, TimeSpan within)
        {
            try
            {
                ManagementScope scope = new ManagementScope("root\\CIMV2");
                // Enables the caller's privileges for WMI operations on this scope.
                scope.Options.EnablePrivileges = true;

                if (insertHandler != null)
                {
                    // The interval sets how often WMI polls for new instances, and the ISA clause
                    // limits events to Win32_USBControllerDevice.
                    WqlEventQuery insertQuery = new WqlEventQuery("__InstanceCreationEvent", within, "TargetInstance isa 'Win32_USBControllerDevice'");
                    insertWatcher = new ManagementEventWatcher(scope, insertQuery);
                    // The handler is attached before Start so the first event is not missed.
                    insertWatcher.EventArrived += insertHandler;
                    insertWatcher.Start();
                }

                if (removeHandler != null)
                {
                    WqlEventQuery removeQuery = new WqlEventQuery("__InstanceDeletionEvent", within, "TargetInstance isa 'Win32_USBControllerDevice'");
                    removeWatcher = new ManagementEventWatcher(scope, removeQuery);
                    removeWatcher.EventArrived += removeHandler;
                    removeWatcher.Start();
                }
                // Success returns true; a failure never returns false but rethrows.
                return true;
            }
            catch (Exception)
            {
                // Stops any watcher already started before rethrowing, so a failed add leaves none
                // running.
                RemoveUSBEventWatcher();
                throw;
            }
        }

        /// <summary>
        /// 移除USB事件监视，未启动或重复调用时不做任何事
        /// </summary>
        public void RemoveUSBEventWatcher()
        {
            insertWatcher = StopWatcher(insertWatcher);
            removeWatcher = StopWatcher(removeWatcher);
        }

        /// <summary>
        /// Ignores Stop or Dispose errors, and returns null for the caller to store back into its
        /// field.
        /// </summary>
        private static ManagementEventWatcher StopWatcher(ManagementEventWatcher watcher)
        {
            if (watcher != null)
            {
                try
                {
                    watcher.Stop();
                    watcher.Dispose();
                }
                catch (Exception)
                {
                }
            }
            return null;
        }
    }
}
