/*
 * Keeps a list of IPv4 addresses, each with a true/false flag, loaded from a comma-separated text
 * file under the system drive and extended by appending to that file. The constructor reads each
 * line into two parallel lists, where index i of the flag list belongs to index i of the address
 * list. Add validates an address, skips exact duplicates, then writes it to the file and both
 * lists. A failure while reading is swallowed, keeping whatever lines were already read.
 */
using System ;
using System.Collections.Generic ;
using System.IO ;
using System.Text.RegularExpressions ;

namespace NordaTec.VELBELIA.Utility {
  /**
   * @brief:文件の読み込み、変更についてのクラス
   */
  public class DSPSysTargetIP  {
    private const string k_dspsysDir = @"AND\dspsystem\";
    private const string k_fileName = "DSPSysTargetIP.txt";
    private string k_filePath ;

    private List<string> m_listIP ;
    private List<bool> m_listFlag ;
    public List<string> ListIP => m_listIP ;
    public List<bool> ListFlag => m_listFlag ;
    /**
     * @brief ファイルからIPアドレスと判別値を読み出す
     */
    public DSPSysTargetIP() {
      // The system drive: %SystemDrive% where it is set (Windows), else the root of the file system.
      string sysDrive = Environment.GetEnvironmentVariable( "SystemDrive" ) ;
      string root = string.IsNullOrEmpty( sysDrive ) ? Path.GetPathRoot( Path.GetTempPath() ) : sysDrive + Path.DirectorySeparatorChar ;
      // With SystemDrive "C:", root is "C:\" and the path becomes
      // "C:\AND\dspsystem\DSPSysTargetIP.txt".
      k_filePath = Path.Combine( root, k_dspsysDir.Replace( '\\', Path.DirectorySeparatorChar ), k_fileName ) ;
      m_listIP = new List<string>() ;
      m_listFlag = new List<bool>() ;

      try {
        using( var sr = new StreamReader( k_filePath, System.Text.Encoding.UTF8 ) ) {// ファイル読み込み用
          while( sr.Peek() >= 0 ) {
            string[] buf = sr.ReadLine().Split( ',' ) ;
            // Addresses read from the file are not validated, so malformed lines still enter the
            // list.
            m_listIP.Add( buf[0] ) ;
            // A flag field containing a '1' anywhere counts as true; a line without a comma has no
            // flag and counts as false.
            if( buf.Length < 2 || 0 > buf[1].IndexOf( '1' ) ) {
              m_listFlag.Add( false ) ;
            } else {
              m_listFlag.Add( true ) ;
            }
          }
        }
      } catch {
      }
    }

    public void Add( string ipAddress, bool flag ) {
      string flg = ",0" ;
      bool bFlg = false ;
      if( flag ) {
        flg = ",1" ;
        bFlg = true ;
      }

      if( CheckValidIPAddress( ipAddress ) ) {
        foreach( var addr in m_listIP ) {
          if( ipAddress == addr ) {
            return ;
          }
        }
        // AppendAllText creates a missing file but not missing folders.
        Directory.CreateDirectory( Path.GetDirectoryName( k_filePath ) ) ;
        File.AppendAllText( k_filePath, ipAddress + flg + Environment.NewLine, System.Text.Encoding.UTF8 ) ;

        m_listIP.Add( ipAddress ) ;
        m_listFlag.Add( bFlg ) ;
      }
    }

    /**
     * @brief IPアドレスが有効かを確認する
     * @param ipAddress IPアドレスの値はために（255.255.255.255）
     */
    public static bool CheckValidIPAddress( string ipAddress ) {
      if( string.IsNullOrEmpty( ipAddress ) ) {
        return false ;
      }
      if( (ipAddress.Length < 7) || (15 < ipAddress.Length) ) {
        return false ;
      }

      // 4個の[0～255]までの10進数の文字列ならOKとする
      var r = Regex.Match( ipAddress, @"^(\d+)\.(\d+)\.(\d+)\.(\d+)$" ) ;

      if( r.Success ) {
        for( int i = 1 ; i< 5 ; ++i ) {
          if( ! isInByteRange( r.Groups[i].Value ) ) {
            return false ;
          }
        }
        return true ;
      } else {
        return false ;// 4個の[0～255]までの10進数の文字列ではない
      }
    }

    /**
     * @brief 最小値0から最大値255までの数値（TryParse()で変換できるか）
     * @param block 文字列
     */
    private static bool isInByteRange( string block ) {
      byte num ;
      // "256" fails because it exceeds byte's maximum, while "007" parses as 7.
      return byte.TryParse( block, out num ) ; // 文字列を指定した型に変換できるか返す
    }
  }
}
