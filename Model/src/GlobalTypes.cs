/*
 * Holds one editable grid row copied from a SettingInfo, plus a helper that returns a member name
 * from a lambda. GridData copies nine fields in its constructor and CompareToSettingInfo checks
 * the same nine, so the pair tells whether a row was edited. The TimeHistory setter refuses to
 * turn the flag on while the model runs.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraSplashScreen;
using System.Linq.Expressions;
using NordaTec.TcNgi.Components.InfoFileAccessor;


namespace Model
{
    public class GridData
    {
        /// <summary>
        /// Backing field for TimeHistory. The constructor writes it directly, so the running-model
        /// check applies only to later edits.
        /// </summary>
        private bool m_timeHistory;

        public Map.MapStatusEnum MapStatus 
        {
            set;
            get;
        }

        public Map.eRemoteType Type
        {
            set;
            get;
        }


        public string FullPath
        {
            set;
            get;
        }
        public string CustomerName
        {
            set;
            get;
        }
        
        public string Alias
        {
            set;
            get;
        }
        public string ChannelName
        {
            set;
            get;
        }
        public string Description
        {
            set;
            get;
        }

        public string Unit
        {
            set;
            get;
        }

        public bool TimeHistory
        {
            // Only setting true is blocked. Clearing the flag always goes through, and
            // Core.IsModelStop is not called for false.
            set
            {
                // TimeHistory列はモデル実行時に変更できない制約があるため
                // 変更できないように制御する。
                if (value == true && !Core.IsModelStop())
                {
                    MessageBox.Show("Cannot change TimeHistory value while the model is running.",
                         Application.ProductName,
                         MessageBoxButtons.OK,
                         MessageBoxIcon.Exclamation);
                    // The rejected value is dropped without an exception, so the getter still
                    // returns the old value.
                    return;
                }
                m_timeHistory = value;
            }
            get
            {
                return m_timeHistory;
            }
        }

        public GridData(SettingInfo info)
        {
            MapStatus = info.MapStatus;
            Type = info.Type;
            FullPath = info.Name;
            CustomerName = info.CustomerName;
            Alias = info.Alias;
            ChannelName = info.ChannelName;
            Description = info.Description;
            Unit = info.Unit;
            m_timeHistory = info.TimeHistory;
        }

        /// <summary>
        /// Any one differing field gives false. FullPath is compared with info.Name, matching the
        /// constructor's copy, and strings compare by value.
        /// </summary>
        public bool CompareToSettingInfo(SettingInfo info)
        {
            bool rtn = true;

            if (MapStatus != info.MapStatus)
            {
                rtn = false;
            }
            else if(Type != info.Type)
            {
                rtn = false;
            }
            else if (FullPath != info.Name)
            {
                rtn = false;
            }
            else if (CustomerName != info.CustomerName)
            {
                rtn = false;
            }
            else if (Alias != info.Alias)
            {
                rtn = false;
            }
            else if (ChannelName != info.ChannelName)
            {
                rtn = false;
            }
            else if (Description != info.Description)
            {
                rtn = false;
            }
            else if (Unit != info.Unit)
            {
                rtn = false;
            }
            else if(TimeHistory != info.TimeHistory)
            {
                rtn = false;
            }

            return rtn;
        }
    }

    public static class Util
    {
        /// <summary>
        /// Example: GetName(() =&gt; row.Unit) returns "Unit". A body that is not a member access,
        /// such as a method call, throws InvalidCastException.
        /// </summary>
        public static string GetName<T>(Expression<Func<T>> e)
        {
            return ((MemberExpression)e.Body).Member.Name;
        }
    }
}
