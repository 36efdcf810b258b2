/*
 * Declares the managed side of DataLoaderLibrary.dll: Cdecl entry points, plus enums and
 * sequential structs whose field order and sizes set the native memory layout. dlapi_get_user_id
 * hands out an Int32 id, and most other entry points take that id as their first argument until
 * dlapi_release_user_id. Status structs such as RtmoduleInformation_t or AcqTriggerStatus_t are
 * passed by ref so the native side can fill them. Settings such as DataFileInfo_t and
 * AcqTriggerParameter_t are copied in by value. Each struct has an int constructor that allocates
 * its fixed-size arrays; default(...) leaves those arrays null.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace NordaTec.DataLoader.Components.DataLoaderComponent
{
    /// <summary>
    /// Holds only nested types and static extern declarations, so it keeps no state of its own.
    /// Each call goes straight to DataLoaderLibrary.dll, which must be found on the DLL search path
    /// at the first call, or a DllNotFoundException is thrown.
    /// </summary>
    class DLLib
    {
        /// <summary>
        /// Arm state codes run NoUse=0, Waiting=1, Triggered=2, TimeOut=3. TypeNumber=4 is a count,
        /// not a state; the same holds for every TypeNumber below. Each enum here marshals as a
        /// 4-byte int, so member order fixes the numbers exchanged with the native library.
        /// </summary>
        public enum enTriggerArmType
        {
            /// <summary>
            /// 使用し??
            /// </summary>
            NoUse,
            /// <summary>
            /// トリガ??ち
            /// </summary>
            Waiting, 
            /// <summary>
            /// ??リガ条件???ット
            /// </summary>
            Triggered,
            /// <summary>
            /// ??てトリガ??ット時間を越??
            /// </summary>
            TimeOut,
            /// <summary>
            /// 種別数
            /// </summary>
            TypeNumber
        };

        /// <summary>
        /// 条件論理種別
        /// </summary>
        public enum enTriggerLogicType
        {
            /// <summary>
            /// ??効（条件比較せ??）
            /// </summary>
            Disable,
            /// <summary>
            /// AND条件
            /// </summary>
            AND,
            /// <summary>
            /// OR条件
            /// </summary>
            OR,
            /// <summary>
            /// 種別数
            /// </summary>
            TypeNumber
        };

        /// <summary>
        /// ソース種別
        /// </summary>
        public enum enTriggerSrcTypeInMdl
        {
            /// <summary>
            /// 信号???ント使用
            /// </summary>
            Signal,
            /// <summary>
            /// パラ??ータ???ント使用
            /// </summary>
            Parameter,
            /// <summary>
            /// 種別数
            /// </summary>
            TypeNumber
        };

        /// <summary>
        /// ??較種別
        /// </summary>
        public enum enTriggerConditionType
        {
            /// <summary>
            /// ??しい
            /// </summary>
            Equal,
            /// <summary>
            /// ??いか??（数値??小）
            /// </summary>
            LessThan,
            /// <summary>
            /// ??いか??（数値??大）
            /// </summary>
            GreaterThan,
            /// <summary>
            /// ??いか〈??は等しい（数値??小）
            /// </summary>
            LessEqThan,
            /// <summary>
            /// ??いか??ち（数値??大）
            /// </summary>
            GreaterEqThan,
            /// <summary>
            /// 等しく??
            /// </summary>
            NotEqual,
            /// <summary>
            /// 種別数
            /// </summary>
            TypeNumber
        };

        /// <summary>
        /// 単??条件ト??ガ構??体
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TriggerParameter_t
        {
            /// <summary>
            /// 条件論理
            /// </summary>
            public enTriggerLogicType en_logic;
            /// <summary>
            /// 条件??較信号ソ??ス種別
            /// </summary>
            public enTriggerSrcTypeInMdl en_src_type;
            /// <summary>
            /// ソ??ス??ント番号
            /// </summary>
            public UInt32 u32_src_index;
            /// <summary>
            /// 条件比較種別
            /// </summary>
            public enTriggerConditionType en_condition;
            /// <summary>
            /// ??し値
            /// </summary>
            public double                 d_threshold;

            /// <summary>
            /// ??期化
            /// </summary>
            /// <param name="a"></param>
            public TriggerParameter_t(int a)
            {
                // The int argument is unused; it only selects this constructor over the all-zero
                // default.
                en_logic     = enTriggerLogicType.Disable;
                // Parameter is 1, unlike the zero value Signal that default(TriggerParameter_t) or
                // a freshly allocated array element holds. Code that expects these defaults must
                // call this constructor explicitly.
                en_src_type  = enTriggerSrcTypeInMdl.Parameter;
                u32_src_index = 0;
                en_condition = enTriggerConditionType.Equal;
                d_threshold  = 0;
            }
        };

        /// <summary>
        /// 計測ト??ガ条件構??体
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct AcqTriggerParameter_t
        {
            /// <summary>
            /// 計測開始条件
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public TriggerParameter_t[]   t_start;
            /// <summary>
            /// 計測終了条件
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public TriggerParameter_t[]   t_stop;
            /// <summary>
            /// 計測終了異??件??ープ回数
            /// </summary>
            public Int32                  s32_stop_loop_count;
            /// <summary>
            /// 計測開始絶対時刻
            /// </summary>
            public Int64                  s64_start_time;
            /// <summary>
            /// 計測終了絶対時刻
            /// </summary>
            public Int64                  s64_stop_time;

            /// <summary>
            /// 初期化
            /// </summary>
            /// <param name="a"></param>
            public AcqTriggerParameter_t(int a)
            {
                // Both arrays must hold 10 elements, since ByValArray with SizeConst=10 inlines
                // ten entries and a shorter array makes marshaling throw. The elements are
                // zero-filled, not built by TriggerParameter_t(int): each starts as Disable,
                // Signal, index 0, Equal, threshold 0.
                t_start = new TriggerParameter_t[10];
                t_stop  = new TriggerParameter_t[10];
                s32_stop_loop_count = 0;
                s64_start_time = 0;
                s64_stop_time = 0;
            }
        }

        /// <summary>
        /// 単??条件の状態構??体
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TriggerStatus_t
        {
            /// <summary>
            /// ??効
            /// </summary>
            public bool b_enable;
            /// <summary>
            /// ??バーコード
            /// </summary>
            public Int32 s32_error;
            /// <summary>
            /// ??し条件をみたし??か
            /// </summary>
            public bool  b_hit;

            /// <summary>
            /// 初期化
            /// </summary>
            /// <param name="a"></param>
            public TriggerStatus_t(int a)
            {
                // Under default marshaling both bools travel as 4-byte Win32 BOOL values, so the
                // layout is int, int, int rather than packed bytes.
                b_enable = false;
                s32_error = 0;
                b_hit = false;
            }
        }

        /// <summary>
        /// 計測ト??ガの状態構??体
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct AcqTriggerStatus_t
        {
            /// <summary>
            /// 開始条件の状態
            /// </summary>
            public enTriggerArmType en_start_arm;
            /// <summary>
            /// ??了条件の状態
            /// </summary>
            public enTriggerArmType en_stop_arm;
            /// <summary>
            /// 開始時刻のみもしの状態
            /// </summary>
            public Int32            s32_start_time_hit;
            /// <summary>
            /// ??了時刻のみもしの状態
            /// </summary>
            public Int32            s32_stop_time_hit;
            /// <summary>
            /// 開始条件その???細状?
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public TriggerStatus_t[]  t_start;
            /// <summary>
            /// ??了条件その???細状?
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public TriggerStatus_t[]  t_stop;

            /// <summary>
            /// 初期化
            /// </summary>
            /// <param name="a"></param>
            public AcqTriggerStatus_t(int a)
            {
                // NoUse is 0, so these assignments match default(AcqTriggerStatus_t). What this
                // constructor adds is the two 10-element arrays, which must exist before the
                // struct is passed by ref to dlapi_get_acq_trigger_status.
                en_start_arm = enTriggerArmType.NoUse;
                en_stop_arm = enTriggerArmType.NoUse;
                s32_start_time_hit = 0;
                s32_stop_time_hit = 0;
                t_start = new TriggerStatus_t[10];
                t_stop = new TriggerStatus_t[10];
            }
        }

        /// <summary>
        /// データファイル??報構??体
        /// </summary>
        public struct DataFileInfo_t
        {
            /// <summary>
            /// No StructLayout attribute is given, but C# structs default to sequential layout, so
            /// this field order is still what dlapi_add_data_file receives. The string is marshaled
            /// as a pointer to an ANSI copy of pc_path, and the bool as a 4-byte BOOL.
            /// </summary>
            public string  pc_path;
            public bool    b_last_file;
            public Int32   s32_data_index;
            public Int32   s32_num_skip_lines;
            public Int32   s32_num_jobs;
            /// <summary>各??の数</summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
            public Int32[] s32_num_jobs_in_col; 
            /// <summary>
            /// Both 1024-entry arrays are inlined, so every dlapi_add_data_file call copies 2 ×
            /// 1024 × 4 = 8192 bytes of ints along with the scalar fields.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
            public Int32[] s32_jobs; 

            /// <summary>
            /// コンスト??ク??
            /// </summary>
            /// <param name="a"></param>
            public DataFileInfo_t(int a)
            {
                // default(DataFileInfo_t) would leave pc_path and both arrays null. This
                // constructor sets an empty path and the 1024 elements the layout declares.
                pc_path            = "";
                b_last_file        = false;
                s32_data_index     = 0;
                s32_num_skip_lines = 0;
                s32_num_jobs       = 0;
                s32_num_jobs_in_col = new Int32[1024];
                s32_jobs            = new Int32[1024];
            }
        }

        /// <summary>
        /// 単??の信号の??ッチ先構??体
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MapChannelParametersInFile_t
        {
            /// <summary>
            /// Three 32-bit fields, 12 bytes per entry. The data and interpolation types are raw
            /// codes, with no enum given for them here.
            /// </summary>
            public UInt32 u32_index;
            /// <summary>???ータから渡さ???ト種別</summary>
            public UInt32 u32_data_type;
            /// <summary>
            /// 外挿方法（終了時刻を超??ト時）
            /// </summary>
            public UInt32 u32_ipol_type;

            /// <summary>
            /// 初期化
            /// </summary>
            /// <param name="a"></param>
            public MapChannelParametersInFile_t(int a)
            {
                u32_index     = 0;
                u32_data_type = 0;
                u32_ipol_type = 0;
            }
        }

        /// <summary>
        /// 信号の??ッチング???ーダ構??体
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MapParametersInFile_t
        {
            public Double d_sample_time;
            public UInt32 u32_channel_number;
            /// <summary>
            /// t_ch always occupies 1000 inline entries (12,000 bytes), whatever u32_channel_number
            /// holds. The array needs at least 1000 elements when the struct goes by ref to
            /// dlapi_map_data_to_signal.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1000)]
            public MapChannelParametersInFile_t[] t_ch;

            /// <summary>
            /// コンスト??ク??
            /// </summary>
            /// <param name="a"></param>
            public MapParametersInFile_t(int a)
            {
                d_sample_time      = 0;
                u32_channel_number = 0;
                t_ch               = new MapChannelParametersInFile_t[1000];
           }
        }

        /// <summary>
        /// ストリーミング状?構??体
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct TargetStreamingInformation_t
        {
            /// <summary>??ータ受信需要数</summary>
            public Int32  s32_read_enable;
            /// <summary>??了?み?</summary>
            public Int32  s32_play_end;
            /// <summary>??履歴</summary>
            public UInt64 u64_buff_full_counter;
            /// <summary>??履??</summary>
            public UInt64 u64_buff_empty_counter;
            /// <summary>??プレット数??点数??</summary>
            public UInt64 u64_read_sample_count;
            /// <summary>
            /// Every field in this struct is a plain integer, so it is blittable and
            /// dlapi_get_target_streaming_information can fill it in place through ref.
            /// </summary>
            public UInt32 u32_current_free_space_size;
            /// <summary>再生用ストリーミンヤバッ??ァの容量</summary>
            public UInt32 u32_streaming_buffer_size;

            /// <summary>
            /// 初期化
            /// </summary>
            /// <param name="a"></param>
            public TargetStreamingInformation_t(int a)
            {
                // Zeroing every field gives exactly what default(TargetStreamingInformation_t)
                // already holds, so either form works as the ref argument.
                s32_read_enable = 0; 
                s32_play_end = 0;
                u64_buff_full_counter = 0;
                u64_buff_empty_counter = 0;
                u64_read_sample_count = 0;
                u32_current_free_space_size = 0;
                u32_streaming_buffer_size = 0;
            }
        }

        /// <summary>
        /// データ??ロック状?構??体
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct DataMappingChannelInfo_t
        {
            /// <summary>
            /// One 4-byte status per channel; DataMappingInfo_t inlines 1000 of these.
            /// </summary>
            public Int32  s32_error;

            /// <summary>
            /// 初期化
            /// </summary>
            /// <param name="a"></param>
            public DataMappingChannelInfo_t(int a)
            {
                s32_error = 0;
            }
        }

        /// <summary>
        /// データ??ロック状?構??体
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct DataMappingInfo_t
        {
            /// <summary>
            /// The count precedes 1000 inline 4-byte entries, so the native struct is 4 + 4000 =
            /// 4004 bytes. t_ch must hold 1000 elements before the ref call to
            /// dlapi_get_data_mapping_information.
            /// </summary>
            public uint u32_channel_count;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1000)]
            public DataMappingChannelInfo_t[] t_ch;

            /// <summary>
            /// 初期化
            /// </summary>
            /// <param name="a"></param>
            public DataMappingInfo_t(int a)
            {
                u32_channel_count = 0;
                t_ch              = new DataMappingChannelInfo_t[1000];
            }
        }

        /// <summary>
        /// ターゲット??ー??ルの状?
        /// </summary>
        public enum enRtmoduleStatus
        {
            /// <summary>
            /// Codes are Noload=0, Loaded=1, Phase=2, Running=3 and StatusNumber=4, a count. Stoped
            /// aliases Loaded, so a status of 1 equals both names and ToString() may print either
            /// one.
            /// </summary>
            Noload,
            Loaded,
            Phase,
            Running,
            /// <summary>??態??</summary>
            StatusNumber,
            /// <summary>Loaded and not running.</summary>
            Stoped = Loaded
        };

        /// <summary>
        /// Contains a managed array, so the struct is not blittable. dlapi_get_rtmodule_information
        /// gets a native copy through ref, and the results are copied back after the call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RtmoduleInformation_t
        {
            /// <summary>
            /// Four checksum words are inlined. The int[] shape matches the Int32[] parameter of
            /// dlapi_set_target_model_checksum, so this array can be passed to it directly.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public int[] s32_checksum;
            public enRtmoduleStatus  en_rtmodule;
            public Int32             s32_error;
            /// <summary>モデルの周期</summary>
            public Double            d_base_rate;

            /// <summary>
            /// 初期化
            /// </summary>
            /// <param name="a"></param>
            public RtmoduleInformation_t(int a)
            {
                s32_checksum = new int[4];
                en_rtmodule  = enRtmoduleStatus.Noload;
                s32_error    = 0;
                d_base_rate  = 0.0;
            }
        }

        /// <summary>
        /// Codes are Idle=0, Sending=1, NoRoom=2; StatusNumber=3 is a count.
        /// </summary>
        public enum enStreamingTaskStatus
        {
            Idle,
            /// <summary>??ータ??ンウンロード中</summary>
            Sending,
            NoRoom,
            /// <summary>??態??</summary>
            StatusNumber
        };

        /// <summary>
        /// The 4-byte en_status is followed by 8-byte counters, so natural alignment puts padding
        /// between them. Reordering or resizing any field shifts every later offset the native side
        /// reads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct LocalStreamingInfo_t
        {
            /// <summary>収??状態</summary>
            public enStreamingTaskStatus en_status;
            public UInt64           u64_buff_full_count;
            public UInt64           u64_buff_empty_count;
            public UInt32           u32_free_space_size;
            public UInt32           u32_free_space_size_max;
            public UInt64           u64_total_tx_data_size;
            public UInt32           u32_current_file_number;
            public UInt64           u64_read_sample_count;
            public Int32            s32_error;
            /// <summary>
            /// The bool makes this struct non-blittable: it marshals as a 4-byte BOOL, so the
            /// struct is copied in and back on the ref call.
            /// </summary>
            public bool             b_tx_end;

            /// <summary>
            /// 初期化
            /// </summary>
            /// <param name="a"></param>
            public LocalStreamingInfo_t(int a)
            {
                // Fields are assigned here in a different order than declared; only declaration
                // order affects the native layout.
                en_status = enStreamingTaskStatus.Idle;
                u64_buff_full_count = 0;
                u64_buff_empty_count = 0;
                u32_free_space_size = 0;
                u32_free_space_size_max = 0; 
                u64_total_tx_data_size = 0; 
                u32_current_file_number = 0;
                b_tx_end = false;
                u64_read_sample_count = 0;
                s32_error = 0;
            }
        }

        /// <summary>
        /// The returned Int32 is the user id that most entry points below take first.
        /// dlapi_release_user_id takes it back.
        /// </summary>
        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_get_user_id", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_get_user_id();

        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_release_user_id", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_release_user_id(Int32 ins32_id);

        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_alloc_data_file_id", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_alloc_data_file_id(Int32 ins32_user_id, Int32 count);

        /// <summary>
        /// DataFileInfo_t goes by value, so the marshaler builds a temporary native copy, including
        /// an ANSI copy of pc_path. Nothing the native side writes into it returns to the caller.
        /// </summary>
        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_add_data_file", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_add_data_file(Int32 ins32_user_id, DataFileInfo_t data_file_info);

        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_unregister_data_files", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_unregister_data_files(Int32 ins32_user_id);

        /// <summary>
        /// No CharSet is set, so the address string is passed as an ANSI char*. Both ports are
        /// 16-bit.
        /// </summary>
        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_connect_to_target", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_connect_to_target(Int32 ins32_user_id, String inpc_ip_address, UInt16 inu16_cmd_port, UInt16 inu16_data_port, UInt32 inu32_timeout_sec, Int32 ins32_transfer_idx, Int32 ins32_host_ver);

        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_disconnect_from_target", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_disconnect_from_target(Int32 ins32_user_id);

        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_allocate_shared_buffer", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_allocate_shared_buffer(Int32 ins32_user_id, UInt32 inu32_size);

        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_free_shared_buffer", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_free_shared_buffer(Int32 ins32_user_id);

        /// <summary>
        /// The path goes as ANSI. The parameters struct holds an array, so it is copied into native
        /// memory for the call and copied back afterwards.
        /// </summary>
        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_map_data_to_signal", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_map_data_to_signal(Int32 ins32_user_id, String inpc_file_path, ref MapParametersInFile_t inpt_parameters);

        /// <summary>
        /// Gain and offset are raw pointers, so the caller owns that memory. It must be unmanaged
        /// or pinned and stay valid until the call returns.
        /// </summary>
        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_set_gain_offset", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_set_gain_offset(Int32 inu32_user_id, Int32 ins32_ch_num, Int32 ins32_data_count, IntPtr inpd_gain, IntPtr inpd_offset);

        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_set_gain_offset_formula", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_set_gain_offset_formula(Int32 inu32_user_id, Int32 ins32_ch_num, string inpc_gain_formula, string inpc_offset_formula);

        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_start_data_streaming", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_start_data_streaming(Int32 ins32_user_id, UInt32 inu32_interval_ms, Int32 ins32_first_file_number);

        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_stop_data_streaming", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_stop_data_streaming(Int32 ins32_user_id);

        /// <summary>
        /// The bool marshals as a 4-byte BOOL. The id is typed UInt32 here, so the Int32 from
        /// dlapi_get_user_id needs an unchecked cast, which keeps the same 32 bits.
        /// </summary>
        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_set_streaming_run", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_set_streaming_run(UInt32 inu32_user_id, bool inb_run);

        /// <summary>
        /// A blittable Int32[] is pinned and passed as the address of its first element. No length
        /// is sent, so the array must be as long as the native side reads.
        /// </summary>
        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_set_target_model_checksum", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_set_target_model_checksum(UInt32 inu32_user_id, Int32[] inps32_chksum);

        /// <summary>
        /// Blittable struct by ref: the native side writes straight into the caller's variable.
        /// </summary>
        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_get_target_streaming_information", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_get_target_streaming_information(Int32 ins32_user_id, ref TargetStreamingInformation_t inpt_info);

        /// <summary>
        /// Non-blittable because of the inline array, so the struct is copied in, filled, and
        /// copied back.
        /// </summary>
        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_get_data_mapping_information", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_get_data_mapping_information(Int32 inu32_user_id, ref DataMappingInfo_t inpst_info);

        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_get_rtmodule_information", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_get_rtmodule_information(Int32 ins32_user_id, ref RtmoduleInformation_t inpt_info);

        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_get_local_streaming_information", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_get_local_streaming_information(UInt32 inu32_user_id, ref LocalStreamingInfo_t inpst_info);

        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_reset_streaming", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_reset_streaming(UInt32 inu32_user_id);

        /// <summary>
        /// Trigger settings go by value as a copy, so t_start and t_stop must already hold 10
        /// elements each. A second error code comes back through inps32_error alongside the return
        /// value.
        /// </summary>
        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_setup_acq_trigger", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_setup_acq_trigger(UInt32 inu32_user_id, AcqTriggerParameter_t int_parameter, ref Int32 inps32_error);

        /// <summary>
        /// By ref with inline arrays: both 10-element arrays must be allocated before the call, and
        /// are overwritten from the native copy afterwards.
        /// </summary>
        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_get_acq_trigger_parameter", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_get_acq_trigger_parameter(UInt32 inu32_user_id, ref AcqTriggerParameter_t inpt_parameter);

        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_clear_acq_trigger", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_clear_acq_trigger(UInt32 inu32_user_id);

        /// <summary>
        /// Same copy-in, copy-out as the parameter read; allocate with AcqTriggerStatus_t(int)
        /// first.
        /// </summary>
        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_get_acq_trigger_status", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_get_acq_trigger_status(UInt32 inu32_user_id, ref AcqTriggerStatus_t inpt_status);

        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_set_client_priority", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_set_client_priority(UInt32 inu32_user_id, UInt16 inu16_priority);

        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_clear_client_priority", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_clear_client_priority(UInt32 inu32_user_id, UInt16 inu16_target_client_id);

        /// <summary>
        /// The Int16 array is pinned, so native writes appear in it directly. No length is passed,
        /// so its size is the caller's responsibility.
        /// </summary>
        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_read_client_priority_information", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_read_client_priority_information(UInt32 inu32_user_id, Int16[] inps16_ids);

        /// <summary>
        /// The caller's own client id comes back through the ref short.
        /// </summary>
        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_read_my_client_id", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_read_my_client_id(UInt32 inu32_user_id, ref Int16 inps16_id);

        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_suppress_preproc", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_suppress_preproc(UInt32 inu32_user_id, Int32 ins32_suppress);

        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_set_next_pattern", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_set_next_pattern(UInt32 inu32_user_id, Int32 ins32_next_pattern);

        /// <summary>
        /// Like the checksum call, only the array's address is passed, with no length.
        /// </summary>
        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_set_run_multiple", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_set_run_multiple(UInt32 inu32_user_id, Int32[] inps32_transfer_index);

        /// <summary>
        /// The MDF query calls carry no handle: the group and channel lookups below take only an
        /// index, so they read from the file this call opened. dlapi_close_mdf_for_get_info ends
        /// that sequence.
        /// </summary>
        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_open_mdf_for_get_info", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_open_mdf_for_get_info(String inpc_path, ref Int32 outs32_num_group);

        /// <summary>
        /// The StringBuilder's capacity must be at least ins32_name_buff_size, because the
        /// marshaler gives the native side a buffer of that capacity and reads the text back as
        /// ANSI.
        /// </summary>
        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_get_mdf_group_info", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_get_mdf_group_info(Int32 ins32_group, StringBuilder outc_name_buff, Int32 ins32_name_buff_size, ref Int32 outs32_num_ch);

        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_get_mdf_ch_info", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_get_mdf_ch_info(Int32 ins32_ch, StringBuilder outc_name_buff, Int32 ins32_name_buff_size);

        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_close_mdf_for_get_info", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_close_mdf_for_get_info();

        /// <summary>
        /// As with MDF, dlapi_get_mat_var_info takes only a variable index, so it depends on the
        /// file this call opened.
        /// </summary>
        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_open_mat_for_get_info", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_open_mat_for_get_info(String inpc_path, ref Int32 outs32_num_var);

        /// <summary>
        /// Besides the name, the variable's row and column counts return through the two ref ints.
        /// </summary>
        [DllImport("DataLoaderLibrary.dll", EntryPoint = "dlapi_get_mat_var_info", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dlapi_get_mat_var_info(Int32 ins32_var, StringBuilder outc_name_buff, Int32 ins32_name_buff_size, ref Int32 outs32_row, ref Int32 outs32_col);
    }
}
