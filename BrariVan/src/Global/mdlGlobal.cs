/*
 * Parses a C header into a flat list of struct lines, and maps C type names to the data-type codes
 * of enum_DataType. ReadHeader reads the file line by line and uses GetCommentInfo to carry
 * block-comment state from one line to the next. It alternates between looking for a recognized
 * struct head (IsNeedfulStructLineHead) and collecting body lines until IsStructLineTail finds the
 * closing brace. The head and tail positions of each finished struct go into a side list, so a
 * later field whose type starts with rtB_ or rtP_ can be replaced by that earlier struct's fields,
 * renamed with the field's name as a prefix. DTypeCheck is independent of the parsing and only
 * scans text for the first known type name.
 */
using Microsoft.VisualBasic;

namespace Global
{
    internal sealed class mdlGlobal
    {
        /// <summary>
        /// Five slots, each null until a caller assigns a Collection; the methods in this class do
        /// not read or write it.
        /// </summary>
        public static Collection[] g_tCurrentMonitorDataType = new Collection[5];

        /// <summary>
        /// Codes returned by DTypeCheck; the numeric values are what callers receive as int.
        /// </summary>
        public enum enum_DataType : int
        {
            //
            //+------+------+------------+--------+-----------+--------+--------------+--------------+-------- +--------+
            //|      |      |            |        |           |        |              |              |          |        |
            //| SS_  | SS_  | SS_        | SS_    | SS_       | SS_    | SS_          | SS_          | SS_      | SS_    |
            //| DOUBLE| SINGLE| INT8       | UINT8  | INT16     | UINT16 | INT32        | UINT32       | BOOLEAN  |        |
            //|      |      |            |        |           |        |              |              |          |        |
            //+------+------+------------+--------+-----------+--------+--------------+--------------+-------- +--------+
            //
            SS_DOUBLE = 0,
            SS_SINGLE = 1,
            SS_INT8 = 2,
            SS_UINT8 = 3,
            SS_INT16 = 4,
            SS_UINT16 = 5,
            SS_INT32 = 6,
            SS_UINT32 = 7,
            SS_BOOLEAN = 8,
        }

        public enum enum_EventKind : int
        {
            EventKind_SimModelEvent = 0,
            EventKind_Error = 1,
            EventKind_Terminate = 2,
            EventKind_StorageDataUpdate = 3,
            EventKind_MonitorTHDataUpdate = 4,
            EventKind_SystemParameterUpdated = 5,
            EventKind_ModelParameterUpdated = 6,
            EventKind_ExecutionModeUpdated = 7,
        }

        public mdlGlobal()
        {
        }

        public static void GetCommentInfo(string line, out int beginCommentIndex, out int endCommentIndex, ref bool bComment)
        {
            //
            // Determine coement area
            //

            beginCommentIndex = -1;
            endCommentIndex = -1;

            // Continuing a comment from an earlier line, so the span starts at column 0.
            if (bComment) // already having comment
            {
                beginCommentIndex = 0;
                endCommentIndex = line.IndexOf("*/");
                if (endCommentIndex >= 0) // '*/' is found
                {
                    // The comment closes on this line, so the next line starts outside a comment.
                    bComment = false;
                }
                else // line is end with comment
                {
                    endCommentIndex = line.Length - 1;
                }
            }
            else
            {
                beginCommentIndex = line.IndexOf("/*");
                endCommentIndex = line.IndexOf("*/");
                if (beginCommentIndex >= 0) // '/*' is found
                {
                    if (endCommentIndex < 0) // '*/' isn't found
                    {
                        endCommentIndex = line.Length - 1;
                        // A comment opened and left open: the rest of the line is comment and the
                        // state carries into the next line.
                        bComment = true;
                    }
                }
            }
        }

        public static bool IndexInComments(int index, int beginCommentIndex, int endCommentIndex)
        {
            if (beginCommentIndex < 0 && endCommentIndex < 0 || ((index < beginCommentIndex) || (index >= endCommentIndex + 2)))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Returns the collected lines as a 1-based VB Collection, or null if reading or parsing
        /// throws; the file is closed on both paths. Lines outside recognized structs are dropped,
        /// and inside a struct only the head, the tail and lines containing ';' are kept. The file
        /// name is passed by ref but not changed.
        /// </summary>
        public static Collection ReadHeader(ref string in_rbsFileName)
        {
            int lFileNo = 0;

            try
            {
                // FreeFile hands out an unused VB file number, which each later FileSystem call
                // uses to address the open file.
                lFileNo = FileSystem.FreeFile();

                string bsTxtLine = null;
                int lStructIndexHead = 0;
                int lStructIndexTail = 0;
                Collection txtLineCol;
                txtLineCol = new Collection();
                bool btIsStructLineHead;
                string txtLine = null;
                Collection structIndexCol;
                structIndexCol = new Collection();
                btIsStructLineHead = true;

                int beginCommentIndex;
                int endCommentIndex;
                bool bComment;
                bComment = false;

                FileSystem.FileOpen(lFileNo, in_rbsFileName, OpenMode.Input, OpenAccess.Default, OpenShare.Default, -1);

                while (!FileSystem.EOF(lFileNo))
                {
                    // txtLine keeps the previous line, because some struct heads are recognized
                    // only by the comment line above them.
                    txtLine = bsTxtLine;
                    // LineInput returns the next line without its terminator.
                    bsTxtLine = FileSystem.LineInput(lFileNo);

                    //
                    // Determine coement area
                    //

                    GetCommentInfo(bsTxtLine, out beginCommentIndex, out endCommentIndex, ref bComment);

                    //
                    // Find the line of struct's head
                    //

                    if (btIsStructLineHead)
                    {
                        // While searching for a head, nothing is stored until a recognized head
                        // appears.
                        if (IsNeedfulStructLineHead(ref bsTxtLine, ref txtLine))
                        {
                            btIsStructLineHead = false;
                            // A head preceded by a 'Block signals for system' line is stored as a
                            // fixed head string instead of the text read. Such a struct can still
                            // be found later through its tail line.
                            if (txtLine.IndexOf("Block signals for system", 0) + 1 > 0)
                            {
                                txtLineCol.Add("typedef struct rtB_bio_for_subsystem_! {");
                            }
                            else
                            {
                                txtLineCol.Add(bsTxtLine);
                            }

                            // Collection is 1-based, so Count right after Add is the index of the
                            // head line just stored.
                            lStructIndexHead = txtLineCol.Count;
                        }
                    }
                    else
                    {
                        // Inside a struct, the first closing brace that is not in a comment ends
                        // it.
                        if (IsStructLineTail(ref bsTxtLine, beginCommentIndex, endCommentIndex))
                        {
                            txtLineCol.Add(bsTxtLine);
                            // Head and tail are recorded as 1-based indices into the stored lines;
                            // the parser then goes back to searching for the next head.
                            lStructIndexTail = txtLineCol.Count;
                            structIndexCol.Add(GetStructIndex(lStructIndexHead, lStructIndexTail));
                            btIsStructLineHead = true;

                            //
                            // Find the line of signal or parameter field
                            //
                        }
                        else if (bsTxtLine.IndexOf(";", 0) + 1 > 0)
                        {
                            // A field whose type names another struct is not kept as written; it
                            // is replaced by that struct's fields.
                            if (IsStructDataTypeField(bsTxtLine))
                            {
                                //
                                // Add adjusted line to collection
                                //

                                AddAdjustmentTxtLine(ref bsTxtLine, ref txtLineCol, ref structIndexCol);
                            }
                            else
                            {
                                // Plain fields are stored unchanged. Body lines without ';' never
                                // reach this point and are dropped.
                                txtLineCol.Add(bsTxtLine);
                            }
                        }
                    }
                }

                FileSystem.FileClose(lFileNo);
                return txtLineCol;
            }
            catch
            {
                // Any failure closes the file and yields null instead of a partial list.
                FileSystem.FileClose(lFileNo);
                return null;
            }
        }

        /// <summary>
        /// Decides whether a line opens a struct worth collecting, matching block-signal or
        /// parameter heads in several naming forms anywhere in the line. The checks run in order
        /// and the first match ends the chain, though every branch gives the same result.
        /// </summary>
        private static bool IsNeedfulStructLineHead(ref string in_rbsTxtLine, ref string in_rbsTxtLineOld)
        {
            bool btIsNeedfulStructLineHead;
            btIsNeedfulStructLineHead = false;

            if (in_rbsTxtLine.IndexOf("typedef struct BlockIO_tag {", 0) + 1 > 0) // Inport/Outport/InOutport
            {
                btIsNeedfulStructLineHead = true;
            }
            else if (in_rbsTxtLine.IndexOf("typedef struct _BlockIO {", 0) + 1 > 0) // Inport/Outport/InOutport
            {
                btIsNeedfulStructLineHead = true;
            }
            else if (in_rbsTxtLine.IndexOf("typedef struct _rtB_", 0) + 1 > 0) // Inport/Outport/InOutport
            {
                btIsNeedfulStructLineHead = true;
            }
            else if (in_rbsTxtLine.IndexOf("typedef struct _BlockIO_", 0) + 1 > 0) // Inport/Outport/InOutport
            {
                btIsNeedfulStructLineHead = true;
            }
            else if (in_rbsTxtLine.IndexOf("typedef struct Parameters_tag {", 0) + 1 > 0) // Parameters
            {
                btIsNeedfulStructLineHead = true;
            }
            else if (in_rbsTxtLine.IndexOf("struct _Parameters {", 0) + 1 > 0) // Parameters
            {
                btIsNeedfulStructLineHead = true;
            }
            else if (in_rbsTxtLine.IndexOf("struct _rtP_", 0) + 1 > 0) // Parameters
            {
                btIsNeedfulStructLineHead = true;
            }
            else if (in_rbsTxtLine.IndexOf("struct _Parameters_", 0) + 1 > 0) // Parameters
            {
                btIsNeedfulStructLineHead = true;
            }
            else if (in_rbsTxtLine.IndexOf("struct Parameters_", 0) + 1 > 0) // Parameters
            {
                btIsNeedfulStructLineHead = true;
            }
            else if (in_rbsTxtLine.IndexOf("struct rtP_", 0) + 1 > 0) // Parameters
            {
                btIsNeedfulStructLineHead = true;
            }
            else if (in_rbsTxtLine.IndexOf("typedef struct {", 0) + 1 > 0 && in_rbsTxtLineOld.IndexOf("Block signals", 0) + 1 > 0) // Block signals
            {
                // An anonymous 'typedef struct {' counts only when the previous line mentions
                // 'Block signals'.
                btIsNeedfulStructLineHead = true;
            }
            return btIsNeedfulStructLineHead;
        }

        //
        // Find the line of struct's end
        //

        private static bool IsStructLineTail(ref string in_rbsTxtLine, int beginCommentIndex, int endCommentIndex)
        {
            bool btIsLastLineOfStruct;
            int lPos;
            btIsLastLineOfStruct = false;

            // Only the first '}' on the line is tested. If it lies in a comment, the line is not a
            // tail even when a later '}' is outside the comment.
            lPos = in_rbsTxtLine.IndexOf("}", 0);
            if (lPos >= 0)
            {
                if (!IndexInComments(lPos, beginCommentIndex, endCommentIndex))
                {
                    btIsLastLineOfStruct = true;
                }
            }
            return btIsLastLineOfStruct;
        }

        private static object GetStructIndex(int in_lHeadIndex, int in_lTailIndex)
        {
            object vntStructIndex;
            // Element 1 holds the head index and element 2 the tail index, as read by
            // AddAdjustmentTxtLine; element 0 is not read here.
            vntStructIndex = new int[] { 0, in_lHeadIndex, in_lTailIndex };

            return vntStructIndex;
        }

        //
        // Find the line of signal or parameter field
        //

        private static bool IsStructDataTypeField(string in_bsTxtLine)
        {
            bool btIsStructDataTypeField;
            btIsStructDataTypeField = false;

            // Only leading spaces are trimmed, not tabs, and the first four characters must be
            // exactly 'rtB_' or 'rtP_'.
            if (in_bsTxtLine.TrimStart(' ').Substring(0, 4) == "rtB_") // Block signals
            {
                btIsStructDataTypeField = true;
            }
            else if (in_bsTxtLine.TrimStart(' ').Substring(0, 4) == "rtP_") // Parameters
            {
                btIsStructDataTypeField = true;
            }
            return btIsStructDataTypeField;
        }

        //
        // Add adjusted line to collection
        //

        private static void AddAdjustmentTxtLine(ref string in_rbsTxtLine, ref Collection io_rtTxtLineCol, ref Collection in_rtStructIndexCol)
        {
            // Looks up an earlier collected struct for a field line such as '  rtB_Sub sub;' and
            // appends that struct's fields to the end of the list, each renamed with the field
            // name as prefix. Any exception is swallowed, which leaves whatever lines were already
            // appended.
            try
            {
                int lFieldIndex;
                string bsFieldType = null;
                string bsFieldName = null;
                string bsFieldComment = null;
                // Only the type and name are used; the field's own comment is dropped.
                ExtractFieldLineItem(ref in_rbsTxtLine, ref bsFieldType, ref bsFieldName, ref bsFieldComment);

                string bsStructName;
                string bsHeadLine = null;
                // Three candidate strings are built from the type: the primary head form, an
                // alternative head form and the tail form. Example for rtP_Sub: 'struct _rtP_Sub
                // {', 'struct rtP_Sub {' and '} rtP_Sub;'.
                if (bsFieldType.Substring(0, 4) == "rtB_") // Block signals
                {
                    bsStructName = "typedef struct _" + bsFieldType + " {";
                }
                else if (bsFieldType.Substring(0, 4) == "rtP_") // Parameter
                {
                    bsStructName = "struct _" + bsFieldType + " {";
                }
                else
                {
                    return;
                }

                string bsStructNameOld;
                if (bsFieldType.Substring(0, 4) == "rtB_") // Block signals
                {
                    // Block-signal structs have no alternative head form. The primary head is
                    // reused here, so only the head and tail tests decide the match.
                    bsStructNameOld = bsStructName;
                }
                else if (bsFieldType.Substring(0, 4) == "rtP_") // Parameter
                {
                    bsStructNameOld = "struct " + bsFieldType + " {";
                }
                else
                {
                    return;
                }

                string bsTailLine;
                if (bsFieldType.Substring(0, 4) == "rtB_") // Block signals
                {
                    bsTailLine = "} " + bsFieldType + ";";
                }
                else if (bsFieldType.Substring(0, 4) == "rtP_") // Parameter
                {
                    bsTailLine = "} " + bsFieldType + ";";
                }
                else
                {
                    return;
                }

                bool btIsSelectBlock;
                int lHeadIndex;
                int lTailIndex;
                btIsSelectBlock = false;
                lHeadIndex = 0;
                lTailIndex = 0;
                // Structs are tried in the order they were completed. For each one, the head is
                // tested against both head forms before the tail, and the first struct matching
                // any test is used. Only closed structs are in the list, so a field can refer only
                // to a struct that ended earlier in the file.
                foreach (int[] vntSelectItem in in_rtStructIndexCol)
                {
                    bsHeadLine = (string)io_rtTxtLineCol[vntSelectItem[1]];
                    if (bsHeadLine.IndexOf(bsStructName, 0) + 1 > 0)
                    {
                        btIsSelectBlock = true;
                        lHeadIndex = vntSelectItem[1];
                        lTailIndex = vntSelectItem[2];
                        break;
                    }
                    else if (bsHeadLine.IndexOf(bsStructNameOld, 0) + 1 > 0)
                    {
                        btIsSelectBlock = true;
                        lHeadIndex = vntSelectItem[1];
                        lTailIndex = vntSelectItem[2];
                        break;
                    }
                    bsHeadLine = (string)io_rtTxtLineCol[vntSelectItem[2]];
                    if (bsHeadLine.IndexOf(bsTailLine, 0) + 1 > 0)
                    {
                        btIsSelectBlock = true;
                        lHeadIndex = vntSelectItem[1];
                        lTailIndex = vntSelectItem[2];
                        break;
                    }
                }

                if (btIsSelectBlock)
                {
                    string bsTargetLine = null;
                    string bsNewLine = null;
                    // Walks the body lines strictly between head and tail. These may already
                    // include flattened lines, since those were appended before that struct's
                    // tail.
                    for (lFieldIndex = lHeadIndex + 1; lFieldIndex <= lTailIndex - 1; lFieldIndex++)
                    {
                        bsTargetLine = (string)io_rtTxtLineCol[lFieldIndex];
                        // bsFieldName is passed by ref, so the ';' that AdjustTxtLine strips on
                        // the first pass stays stripped for the remaining fields.
                        bsNewLine = AdjustTxtLine(ref bsTargetLine, ref bsFieldName);
                        if (bsNewLine != "")
                        {
                            // New lines go to the end of the list. That end is inside the struct
                            // currently being read, because its tail has not been added yet.
                            io_rtTxtLineCol.Add(bsNewLine);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private static void ExtractFieldLineItem(ref string in_rbsFieldLine, ref string out_rbsType, ref string out_rbsName, ref string out_rbsComment)
        {
            try
            {
                out_rbsType = "";
                out_rbsName = "";
                out_rbsComment = "";

                // Splitting on single spaces yields empty items for runs of spaces, and those
                // items are skipped.
                string[] vntLineLineItem = in_rbsFieldLine.Trim(' ').Split(' ');
                int lItemIndex = vntLineLineItem.GetUpperBound(0);
                int lItemCount;
                for (lItemCount = 0; lItemCount <= lItemIndex; lItemCount++)
                {
                    if (vntLineLineItem[lItemCount] != "")
                    {
                        if (out_rbsType == "")
                        {
                            out_rbsType = vntLineLineItem[lItemCount].ToString();
                        }
                        else if (out_rbsName == "")
                        {
                            out_rbsName = vntLineLineItem[lItemCount].ToString();
                            break;
                        }
                    }
                }

                string[] vntFieldCommentItem = Strings.Split(in_rbsFieldLine.Trim(' '), "/*");
                lItemIndex = vntFieldCommentItem.GetUpperBound(0);
                if (lItemIndex > 0)
                {
                    if (vntFieldCommentItem[lItemIndex] != "")
                    {
                        out_rbsComment = "/*" + vntFieldCommentItem[lItemIndex].ToString();
                    }
                }
            }
            catch
            {
            }
        }

        private static string AdjustTxtLine(ref string in_rbsTxtLine, ref string in_rbsPrefixName)
        {
            try
            {
                string bsFieldType = null;
                string bsFieldName = null;
                string bsFieldComment = null;
                ExtractFieldLineItem(ref in_rbsTxtLine, ref bsFieldType, ref bsFieldName, ref bsFieldComment);

                if (in_rbsPrefixName.Substring(in_rbsPrefixName.Length - 1) == ";")
                {
                    in_rbsPrefixName = in_rbsPrefixName.Substring(0, in_rbsPrefixName.Length - 1);
                }
                if (in_rbsPrefixName.Substring(in_rbsPrefixName.Length - 3) == ";/*")
                {
                    in_rbsPrefixName = in_rbsPrefixName.Substring(0, in_rbsPrefixName.Length - 3);
                }

                return "  " + bsFieldType + " " + in_rbsPrefixName + "_" + bsFieldName + "    " + bsFieldComment;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Finds the first known type name in the text and returns its enum_DataType code, or -1 if
        /// none is found. io_lPos is the 1-based position of the match, and io_lLen is the name's
        /// length plus one, so 'real_T' (6 characters) gives 7. io_bComplex is true only for names
        /// starting with 'c'. Example: '  real32_T a;' matches 'real32_T' at position 3 with length
        /// 9 and returns SS_SINGLE.
        /// </summary>
        public static int DTypeCheck(ref string in_rbsText, ref int io_lPos, ref int io_lLen, ref bool io_bComplex)
        {
            int lWork;
            // All outputs are reset first, so a miss leaves position 0, length 0 and not complex.
            io_lPos = 0; io_lLen = 0; io_bComplex = false;

            // Order matters: a name containing a later name must be tested first, such as
            // 'creal_T' before 'real_T' and 'uint32_T' before 'int32_T'. Otherwise IndexOf would
            // report the shorter name.
            lWork = in_rbsText.IndexOf("creal_T", 0) + 1;
            if (lWork != 0)
            {
                io_lPos = lWork; io_lLen = 8; io_bComplex = true;
                return (int)enum_DataType.SS_DOUBLE;
            }
            lWork = in_rbsText.IndexOf("real_T", 0) + 1;
            if (lWork != 0)
            {
                io_lPos = lWork; io_lLen = 7; io_bComplex = false;
                return (int)enum_DataType.SS_DOUBLE;
            }
            lWork = in_rbsText.IndexOf("creal32_T", 0) + 1;
            if (lWork != 0)
            {
                io_lPos = lWork; io_lLen = 10; io_bComplex = true;
                return (int)enum_DataType.SS_SINGLE;
            }
            lWork = in_rbsText.IndexOf("real32_T", 0) + 1;
            if (lWork != 0)
            {
                io_lPos = lWork; io_lLen = 9; io_bComplex = false;
                return (int)enum_DataType.SS_SINGLE;
            }
            lWork = in_rbsText.IndexOf("cuint32_T", 0) + 1;
            if (lWork != 0)
            {
                io_lPos = lWork; io_lLen = 10; io_bComplex = true;
                return (int)enum_DataType.SS_UINT32;
            }
            lWork = in_rbsText.IndexOf("uint32_T", 0) + 1;
            if (lWork != 0)
            {
                io_lPos = lWork; io_lLen = 9; io_bComplex = false;
                return (int)enum_DataType.SS_UINT32;
            }
            lWork = in_rbsText.IndexOf("cint32_T", 0) + 1;
            if (lWork != 0)
            {
                io_lPos = lWork; io_lLen = 9; io_bComplex = true;
                return (int)enum_DataType.SS_INT32;
            }
            lWork = in_rbsText.IndexOf("int32_T", 0) + 1;
            if (lWork != 0)
            {
                io_lPos = lWork; io_lLen = 8; io_bComplex = false;
                return (int)enum_DataType.SS_INT32;
            }
            lWork = in_rbsText.IndexOf("cuint16_T", 0) + 1;
            if (lWork != 0)
            {
                io_lPos = lWork; io_lLen = 10; io_bComplex = true;
                return (int)enum_DataType.SS_UINT16;
            }
            lWork = in_rbsText.IndexOf("uint16_T", 0) + 1;
            if (lWork != 0)
            {
                io_lPos = lWork; io_lLen = 9; io_bComplex = false;
                return (int)enum_DataType.SS_UINT16;
            }
            lWork = in_rbsText.IndexOf("cint16_T", 0) + 1;
            if (lWork != 0)
            {
                io_lPos = lWork; io_lLen = 9; io_bComplex = true;
                return (int)enum_DataType.SS_INT16;
            }
            lWork = in_rbsText.IndexOf("int16_T", 0) + 1;
            if (lWork != 0)
            {
                io_lPos = lWork; io_lLen = 8; io_bComplex = false;
                return (int)enum_DataType.SS_INT16;
            }
            lWork = in_rbsText.IndexOf("cuint8_T", 0) + 1;
            if (lWork != 0)
            {
                io_lPos = lWork; io_lLen = 9; io_bComplex = true;
                return (int)enum_DataType.SS_UINT8;
            }
            lWork = in_rbsText.IndexOf("uint8_T", 0) + 1;
            if (lWork != 0)
            {
                io_lPos = lWork; io_lLen = 8; io_bComplex = false;
                return (int)enum_DataType.SS_UINT8;
            }
            lWork = in_rbsText.IndexOf("cint8_T", 0) + 1;
            if (lWork != 0)
            {
                io_lPos = lWork; io_lLen = 8; io_bComplex = true;
                return (int)enum_DataType.SS_INT8;
            }
            lWork = in_rbsText.IndexOf("int8_T", 0) + 1;
            if (lWork != 0)
            {
                io_lPos = lWork; io_lLen = 7; io_bComplex = false;
                return (int)enum_DataType.SS_INT8;
            }
            // Integer names without a width map to the 32-bit codes.
            lWork = in_rbsText.IndexOf("cuint_T", 0) + 1;
            if (lWork != 0)
            {
                io_lPos = lWork; io_lLen = 8; io_bComplex = true;
                return (int)enum_DataType.SS_UINT32;
            }
            lWork = in_rbsText.IndexOf("uint_T", 0) + 1;
            if (lWork != 0)
            {
                io_lPos = lWork; io_lLen = 7; io_bComplex = false;
                return (int)enum_DataType.SS_UINT32;
            }
            lWork = in_rbsText.IndexOf("cint_T", 0) + 1;
            if (lWork != 0)
            {
                io_lPos = lWork; io_lLen = 7; io_bComplex = true;
                return (int)enum_DataType.SS_INT32;
            }
            // 'int_T' comes after 'uint_T' and 'cint_T', because it is a substring of both.
            lWork = in_rbsText.IndexOf("int_T", 0) + 1;
            if (lWork != 0)
            {
                io_lPos = lWork; io_lLen = 6; io_bComplex = false;
                return (int)enum_DataType.SS_INT32;
            }
            lWork = in_rbsText.IndexOf("boolean_T", 0) + 1;
            if (lWork != 0)
            {
                io_lPos = lWork; io_lLen = 10; io_bComplex = false;
                return (int)enum_DataType.SS_BOOLEAN;
            }

            return -1;
        }
    }
}
