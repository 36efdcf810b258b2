/*
 * Parses one XML transfer definition into the clsXferFileInfo passed in. The Destination text sets
 * the destination path and Delete sets the delete flag. Each Name and Mode pair under every File
 * inside Files adds one file.
 */
using System;
using System.Xml;

namespace sysenv_xfer
{
    internal static class mdlXferDefReader
    {

        /// <summary>
        /// Fills xferInfo from one definition file; a missing element or a non-numeric Delete or
        /// Mode value throws, is logged and sets xferInfo to null, so the entry is not added to
        /// the list.
        /// </summary>
        public static void XferDefRead(string FileName, ref clsXferFileInfo xferInfo)
        {
            int xferMode;
            string valueString;
            XmlNodeList xElemNList_node;
            XmlNodeList xElemNList;
            //クラスXmlDocumentのインスタンス化
            XmlDocument xd = new XmlDocument();

            try {
                xd.Load(FileName);

                //Load()の引数には、文字列型の変数を指定できる

                XmlNodeList xTopNodeList = null;
                XmlElement xn = xd.DocumentElement;
                if (!(xn == null)) {
                    //「SelvoVan_Xfer」要素ノードを取得する
                    xElemNList = xn.GetElementsByTagName("SelvoVan_Xfer");

                    // Version is read but not stored; if Version is missing, Item(0) returns null
                    // and the read fails.
                    xElemNList_node = xn.GetElementsByTagName("Version");
                    valueString = xElemNList_node.Item(0).InnerXml;
                    // GetElementsByTagName searches all descendants, so the first Destination
                    // anywhere in the document is used.
                    xElemNList_node = xn.GetElementsByTagName("Destination");
                    valueString = xElemNList_node.Item(0).InnerXml;
                    xferInfo.Set_DstPath(valueString);
                    xElemNList_node = xn.GetElementsByTagName("Delete");
                    valueString = xElemNList_node.Item(0).InnerXml;
                    xferInfo.Set_DeleteFlag(System.Convert.ToInt32(valueString));
                    //配下のファイルを順次読み込みする
                    xElemNList = xn.GetElementsByTagName("Files");
                    // Files elements and their File children add entries in document order; for
                    // example, two Files holding two File each give four entries.
                    foreach (XmlElement xElemN in xElemNList) {
                        xTopNodeList = xElemN.GetElementsByTagName("File");
                        foreach (XmlElement xElemNode in xTopNodeList) {
                            xElemNList_node = xElemNode.GetElementsByTagName("Name");
                            valueString = xElemNList_node.Item(0).InnerXml;
                            xElemNList_node = xElemNode.GetElementsByTagName("Mode");
                            // Each File needs both Name and Mode.
                            xferMode = System.Convert.ToInt32(xElemNList_node.Item(0).InnerXml);
                            xferInfo.Add_XferFile(valueString, xferMode);
                        }
                    }
                }
            }
            catch (Exception ex) {
                mdlMain.log_writer.WriteLine("xfer def error : " + FileName + " : " + ex.Message);
                // Because xferInfo is passed by reference, the caller sees the null, and any files
                // added before the failure are lost with the object.
                xferInfo = null;
            }

        }

    }

}
