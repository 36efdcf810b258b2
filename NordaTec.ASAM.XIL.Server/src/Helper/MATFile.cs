using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace NordaTec.ASAM.XIL.Server.Helper
{
  /// <summary>
  /// libmatioのラッパークラス。
  /// libmatioのリリースページから、ビルド済みライブラリを取得できます。
  /// </summary>
  public static class MATFile
  {
    /// <summary>
    /// ライブラリのファイル名。
    /// </summary>
    private const string LIBMATIO_DLL_NAME = "libmatio.dll";

    /// <summary>
    /// ライブラリのバージョンを取得します。
    /// </summary>
    /// <param name="major">先頭の数字が格納された変数のアドレス。</param>
    /// <param name="minor">2番目の数字が格納された変数のアドレス。</param>
    /// <param name="release">3番目の数字が格納された変数のアドレス。</param>
    [DllImport(LIBMATIO_DLL_NAME, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Ansi)]
    public unsafe static extern void Mat_GetLibraryVersion(int *major, int *minor, int *release);

    /// <summary>
    /// データタイプ（Matlabの型）のサイズを返します。
    /// </summary>
    /// <param name="data_type">Matlabの型。</param>
    /// <returns>データタイプのサイズを返します。指定したタイプがサポートされていない場合は0を返します。</returns>
    [DllImport(LIBMATIO_DLL_NAME, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern uint Mat_SizeOf(matio_types data_type);

    /// <summary>
    /// 引数で指定された名前とモードでファイルを開きます。
    /// モードは読み込み、書き込み、読み書き、作成に対応しています。
    /// モードが作成の場合、指定された名前のファイルが既に存在する場合はそれを削除し、存在しない場合は新たに作成します。
    /// 作成したファイルはMATLAB version 5形式のMATファイルになります。
    /// 作成オプションの場合はMatio_C_Open_Create関数を使用してください。
    /// </summary>
    /// <param name="matname">ファイルの名前。NULL終端文字列へのポインタ。文字エンコードはANSIまたはUTF-8(Windows環境ではbom付きUTF-8はサポートしていません)</param>
    /// <param name="mode">ファイルを開くモード。</param>
    /// <returns>
    /// 成功時はmat_t*を、失敗時はNULLを返します。
    /// 既存のファイルを削除できないなどの問題が発生した場合もNULLを返します。
    /// </returns>
    [DllImport(LIBMATIO_DLL_NAME, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Ansi)]
    public unsafe static extern mat_t* Mat_Open(string matname, mat_acc mode);

    /// <summary>
    /// 開かれているファイルを閉じます。
    /// </summary>
    /// <param name="mat">mat_t*型。</param>
    /// <returns>
    ///成功時は0、失敗時は非0を返します。
    /// 失敗する条件は、matがNULLの場合、fclose関数が失敗した場合です。
    /// </returns>
    [DllImport(LIBMATIO_DLL_NAME, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Ansi)]
    public unsafe static extern int Mat_Close(mat_t *mat);

    /// <summary>
    /// mat_t*に含まれるファイルのパスを返します。
    /// </summary>
    /// <param name="matfp">mat_tの参照。</param>
    /// <returns>
    /// パスが格納されたNULL終端された配列。
    /// 文字エンコードはANSIまたはUTF-8（Windows環境ではbom付きUTF-8はサポートしていません）。
    /// 失敗時はNULL。（追記：失敗条件の詳細不明）
    /// </returns>
    // The string stays the library's (Mat_Close frees it), so it is handed back as a pointer that the marshaler does not free.
    [DllImport(LIBMATIO_DLL_NAME, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Ansi)]
    public unsafe static extern IntPtr Mat_GetFilename(mat_t *matfp);

    /// <summary>
    /// matファイルのバージョンを返します。
    /// </summary>
    /// <param name="matfp">mat_t構造体変数のアドレス。</param>
    /// <returns>
    ///MATLABのバージョンを返します。
    /// MAT_FT_UNDEFINED =0, バージョンが不明。
    /// MAT_FT_MAT4 = 2001, MATLAB ver 4。使われる可能性は低いので実装していません。
    /// MAT_FT_MAT5 = 2005, MATLAB ver 5/6/7（拡張子が.matのバイナリ形式）。
    /// MAT_FT_MAT73 = 5020, MATLAB ver 7.3（拡張子が.mat で、HDF5形式）。このライブラリの今後の対応予定は不明です。
    /// MAT_FT_MATLAB = 2000,
    /// MAT_FT_GMAT = 2010, GMAT。
    ///　失敗時はMAT_FT_UNDEFINED。
    /// </returns>
    [DllImport(LIBMATIO_DLL_NAME, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Ansi)]
    public unsafe static extern mat_ft Mat_GetVersion(mat_t *matfp);

    /// <summary>
    /// mat_t構造体のファイルリードを先頭に戻します。
    /// </summary>
    ///<param name="mat">mat_tのアドレス。</param>
    /// <returns>
    /// 成功時は0、失敗時は0以外を返します。失敗条件はmatがNULLの場合と、fseek関数が失敗した場合です。
    /// </returns>
    [DllImport(LIBMATIO_DLL_NAME, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Ansi)]
    public unsafe static extern int Mat_Rewind(mat_t *mat);

    /// <summary>
    /// 新規にファイルを作成します。
    /// </summary>
    /// <param name="matname">NULL終端された文字列のポインタ。文字エンコードはANSIまたはUTF-8（Windows環境ではbom付きUTF-8はサポートしていません）。</param>
    /// <param name="hdr_str">
    /// 作成したファイルの先頭に書き込まれるヘッダ文字列。115文字以内。Mat5形式（.mat未圧縮形式）の場合はBinaryデータのマジックコードも書き込まれる。
    /// 127文字以内の文字配列をUTF-8文字列として生成された最初のデータにコピーされます。
    /// すべての文字が使用されている場合、NULL文字はありません。テキストは生成された任意のファイルの最初に印刷されます。
    /// hdr_strにNULLを指定するとライブラリのバージョンなどが出力されます。
    /// </param>
    /// <param name="mat_file_ver">作成するMATLABファイルのバージョン。MAT_FT_MAT73（5020）のときHDF5形式になります。</param>
    /// <returns>ファイル作成に成功した場合は生成したファイルオブジェクトのポインタを返します。失敗した場合はNULLを返します。</returns>
    [DllImport(LIBMATIO_DLL_NAME, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Ansi)]
    public unsafe static extern mat_t* Mat_CreateVer(string matname, string hdr_str, mat_ft mat_file_ver);

    /// <summary>
    /// matvar_t構造体を生成し、初期値を設定します。matvar_tの各メンバーはゼロで初期化され、データのNULLポインタと、start変数、stride変数、は1で初期化されます。
    /// </summary>
    /// <returns>成功時はmatvar_tへのポインタを返します。失敗時はNULLを返します。</returns>
    [DllImport(LIBMATIO_DLL_NAME, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Ansi)]
    public unsafe static extern matvar_t* Mat_VarCalloc();

    /// <summary>
    /// Mat_Varオブジェクトの作成
    /// </summary>
    /// <param name="name">変数の名前。NULL終端された文字列変数のアドレス。文字エンコードはANSIまたはUTF-8（Windows環境ではbom付きUTF-8はサポートしていません）。</param>
    /// <param name="class_type">Matlabクラス型。</param>
    /// <param name="data_type">Matlab型。</param>
    /// <param name="rank">次元数。</param>
    /// <param name="dims">各次元の要素数を格納する配列へのポインタ。</param>
    /// <param name="data">実データを格納する配列へのポインタ。</param>
    /// <param name="opt">MATに保存しないとき（MATファイルへの書き込み構造体に変換するのみ）は0。MATに保存するとき、必要に応じてオプションを指定します。</param>
    /// <returns>失敗時はNULLを返します。成功時はNULLでない値を返します。失敗する条件は不明です。</returns>
    [DllImport(LIBMATIO_DLL_NAME, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Ansi)]
    public unsafe static extern matvar_t* Mat_VarCreate(string name, matio_classes class_type, matio_types data_type, int rank, IntPtr dims, IntPtr data, int opt);

    /// <summary>
    /// matvar_t構造体のメモリを解放します。
    /// </summary>
    /// <param name="marvar">変数へのポインタ。</param>
    [DllImport(LIBMATIO_DLL_NAME, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Ansi)]
    public unsafe static extern void Mat_VarFree(matvar_t *marvar);

    /// <summary>
    /// 先頭から見つかった変数をMATファイルから読み込みます。複数回呼び出すと、別の変数を読み込みます。
    /// </summary>
    /// <param name="mat">Mat5（拡張子がmat）ファイルを開いて得られたmat_t*。</param>
    /// <param name="name">値を読み込む変数の名前。NULL終端された文字列のポインタ。文字エンコードはANSIまたはUTF-8（Windows環境ではbom付きUTF-8はサポートしていません）。</param>
    /// <returns>値が格納されたmatvar_t構造体へのポインタ。メンバーやデータの読みとり方法はmat.h内のmatvar_t構造体の定義を参照してください。失敗時はNULL。</returns>
    [DllImport(LIBMATIO_DLL_NAME, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Ansi)]
    public unsafe static extern matvar_t* Mat_VarRead(mat_t *mat, string name);

    /// <summary>
    /// MATファイル内の大きなオブジェクトのデータを部分的に読み込み、データをmatvar_t構造体に格納します。1次元または2次元のオブジェクトしか読み込めません。
    /// MAT_VAR_SCALAR、MAT_VAR_STRING、MAT_VAR_CELL、MAT_VAR_STRUCTを含みます。
    ///　このドキュメント内の4次元にするための説明（start,stride,edgeの説明）はエラーがある可能性があります。
    /// </summary>
    /// <param name="mat">mat_tへのポインタ。</param>
    /// <param name="matvar">matvar_tへのポインタ。</param>
    /// <param name="data">ファイルから読み込んだデータを格納するmalloc済み配列へのvoid*。NULLでないことを確認してください。</param>
    /// <param name="start">インデックスが[0, 0, 0, Nth index]に対応する配列変数。</param>
    /// <param name="stride">dims[i]-1>=start[i]を確認して、dims[i]とstart[i]の差をstrideで刻んでインデックスを出力する配列変数。</param>
    /// <param name="edge">stride配列の各要素の数を決める変数。</param>
    /// <returns>成功時は0。失敗時は0以外。</returns>
    [DllImport(LIBMATIO_DLL_NAME, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Ansi)]
    public unsafe static extern int Mat_VarReadData(mat_t *mat, matvar_t *matvar, void *data, int *start, int *stride, int *edge);

    /// <summary>
    /// MAT_VAR_SCALAR、MAT_VAR_CELL、MAT_VAR_STRUCT、MAT_VAR_OBJECT_CLASS、MAT_VAR_SPARSE、MAT_VAR_CHARの種類の変数のディスク内のイメージ部分を部分的に読み込みます。
    /// </summary>
    /// <param name="mat">mat_tへのポインタ。</param>
    /// <param name="matvar">matvar_tへのポインタ。</param>
    /// <returns>成功時は0。失敗時は0以外。</returns>
    [DllImport(LIBMATIO_DLL_NAME, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Ansi)]
    public unsafe static extern int Mat_VarReadDataAll(mat_t *mat, matvar_t *matvar);

    /// <summary>
    /// MAT 変数のメモリ内イメージの線形インデックスを指定して、部分的なデータ読み取りを行います。
    /// 他の全ての種類のデータ変数MAT_VAR_4D、MAT_VAR_CELL、MAT_VAR_STRCT、MAT_VAR_COMPLEX、MAT_VAR_NUMERIC、
    /// MAT_VAR_CHAR、MAT_VAR_LOGICAL、MAT_VAR_CHAR、MAT_VAR_SPARSEにも使用できます。
    /// ファイルからデータ全体が読み込まれたあと、指定された返り値用の配列に格納されていきます。
    /// この関数はmalloc、freeを使用します。
    /// </summary>
    /// <param name="mat">Mat_Open関数で得られたmat_tへのポインタ。</param>
    /// <param name="matvar">値を読み込む変数が格納されたmatvar_tへのポインタ。</param>
    /// <param name="data">値を格納する配列への、malloc済みのポインタ。</param>
    /// <param name="start">値を読み込む位置を制御します。</param>
    /// <param name="stride">stepの長さ。最大は最大要素数-start。</param>
    /// <param name="edge">配列の要素数。読み込みの終了位置は、start+stride*(edge-1)。</param>
    /// <returns>成功時は0。失敗時は0以外。</returns>
    [DllImport(LIBMATIO_DLL_NAME, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Ansi)]
    public unsafe static extern int Mat_VarReadDataLinear(mat_t *mat, matvar_t *matvar, void *data, int start, int stride, int edge);

    /// <summary>
    /// 指定した名前の変数の情報をMATファイルから読み込みます。
    /// </summary>
    /// <param name="mat">mat_tオブジェクト。</param>
    /// <param name="name">NULL終端された文字列のポインタ。文字エンコードはANSIまたはUTF-8（Windows環境ではbom付きUTF-8はサポートしていません）。</param>
    /// <returns>失敗した場合はNULLを返します。</returns>
    [DllImport(LIBMATIO_DLL_NAME, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Ansi)]
    public unsafe static extern matvar_t* Mat_VarReadInfo(mat_t *mat, string name);

    /// <summary>
    /// mat構造体に格納されているファイルから次の主変数を読み込みます。
    /// 自動でfreeしてくれないので、不要になったらメモリ解放してください。
    /// </summary>
    /// <param name="mat">Matファイル構造体のポインタ。</param>
    /// <returns>
    /// 読み込んだ主変数が格納されているmatvar_t構造体へのポインタ。
    /// 次に読み込む主変数が存在しない場合（ファイルの最後の場合）はNULLを返します。
    /// </returns>
    [DllImport(LIBMATIO_DLL_NAME, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Ansi)]
    public unsafe static extern matvar_t* Mat_VarReadNext(mat_t *mat);

    /// <summary>
    /// ファイルからのデータ読み込みの位置（ファイルタグの位置）を、最後に読み込んだ変数の先頭に戻し、mat構造体に格納されているファイルから主変数を読み込みます。
    /// 次に格納されている主変数の情報が格納されたmatvar_t構造体へのポインタを返します（mat_tが次に読み込む変数はMat_VarReadNext関数で読み込むことができます）。
    /// 自動でfreeしてくれないので、不要になったらメモリ解放してください。
    /// （ユーザーが自分で格納した子変数はfreeしないでください。自動freeされます。格納した変数とは、例えばmatvar_t*を変数に格納してそれをcell，structに格納する場合などです。Mat_VarFreeの項のコードをみてください。）
    /// </summary>
    /// <param name="mat">Matファイル構造体のポインタ。</param>
    /// <returns>
    /// メモリ情報が格納されているmatvar_t構造体（メンバの詳細はmatvar_tクラスの定義を参照）へのポインタ。
    /// 次に読み込む主変数が存在しない場合（ファイルの最後の場合）はNULLを返します。
    /// ファイルから主変数のメモリ情報を読み込むのに失敗すると問題の解決方法の分からないエラーによって途中で異常終了するので、NULLは返りません。
    /// </returns>
    [DllImport(LIBMATIO_DLL_NAME, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Ansi)]
    public unsafe static extern matvar_t* Mat_VarReadNextInfo(mat_t* mat);

    /// <summary>
    /// 主変数をMatファイルへ書き込みます。
    /// </summary>
    /// <param name="mat">mat_tオブジェクト。</param>
    /// <param name="matvar">Mat_VarCreate関数で得られたobject。</param>
    /// <param name="compress">主変数の圧縮オプション。</param>
    /// <returns>
    /// 失敗時は非0を返します。失敗条件は、matがNULLの場合、fwrite関数が失敗した場合（追記：IOExceptionを返さなくなった）、
    /// matvarがNULLの場合、ファイルが.matで終わっていない場合、　mat_file_verが5020（MAT 7.3 Hdf5形式の）場合（MAT 7.3）、
    /// matvarがstructの場合、matvarがstructの時dims[0]*dims[1]が0の場合、matvarがcellの時dims[0]*dims[1]が0の場合です。
    /// 成功時は0を返します。ハードディスクの空き領域が足りない場合はエラーは出ませんが書き込みません。
    /// </returns>
    [DllImport(LIBMATIO_DLL_NAME, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Ansi)]
    public unsafe static extern int Mat_VarWrite(mat_t *mat, matvar_t *matvar, matio_compression compress);

    /// <summary>
    /// 主変数のメモリ情報をMatファイルへ書き込みます。
    /// </summary>
    /// <param name="mat">mat_tオブジェクト。</param>
    /// <param name="matvar">Mat_VarCreate関数で得られたobject。</param>
    /// <returns>
    /// 失敗時は非0を返します。失敗条件は、matがNULLの場合、fwrite関数が失敗した場合、
    /// matvarがNULLの場合、ファイルが.matで終わっていない場合、　mat_file_verが5020（Mat 7.3 Hdf5）の場合（MAT 7.3）、
    /// matvarがstructの場合、matvarがstructの時dims[0]*dims[1]が0の場合、matvarがcellの時dims[0]*dims[1]が0の場合です。
    /// 成功時は0を返します。ハードディスクの空き領域が足りない場合はエラーは出ませんが書き込みません。
    /// </returns>
    [DllImport(LIBMATIO_DLL_NAME, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Ansi)]
    public unsafe static extern int Mat_VarWriteInfo(mat_t *mat, matvar_t *matvar);

    /// <summary>
    /// オブジェクトのデータを部分的にMatファイルへ書き込む
    /// </summary>
    /// <param name="mat">Mat_Open関数で得られたmat_tへのポインタ。</param>
    /// <param name="matvar">描きこむ変数が格納されたmatvar_tへのポインタ。</param>
    /// <param name="data">書き込む値が格納された配列へのポインタ。</param>
    /// <param name="start">値を読み込む位置を制御します。</param>
    /// <param name="stride">stepの長さ。最大は最大要素数-start。</param>
    /// <param name="edge">配列の要素数。読み込みの終了位置は、start+stride*(edge-1)。</param>
    /// <returns>成功時は0。失敗時は0以外。</returns>
    [DllImport(LIBMATIO_DLL_NAME, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Ansi)]
    public unsafe static extern int Mat_VarWriteData(mat_t *mat, matvar_t *matvar, void *data, int *start, int *stride, int *edge);

    /// <summary>
    /// Cell_Arrayオブジェクトに、指定したインデックスの位置にMatvarオブジェクトを結合します。
    /// Cell_Arrayのオブジェクトは、MatlabのCell_Arrayに対応しています。
    /// </summary>
    /// <param name="matvar">Mat_VarObject</param>
    /// <param name="index">挿入位置のインデックス。次元が1の場合は、0にすると第1要素に、1にすると第2要素に格納される。</param>
    /// <param name="cell">outputのインデックスの位置に結合するMat_VarObject</param>
    /// <returns>失敗時はNULLを返します。成功時はNULLでない値を返します。失敗条件は不明です。</returns>
    [DllImport(LIBMATIO_DLL_NAME, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Ansi)]
    public unsafe static extern matvar_t* Mat_VarSetCell(matvar_t *matvar, int index, matvar_t *cell);

    /// <summary>
    /// Struct_Arrayオブジェクトから、field_nameと一致するフィールド名をもつStructオブジェクトを取り出します。
    /// Struct_Arrayのオブジェクトは、MatlabのStruct_Arrayに対応しています。
    /// </summary>
    /// <param name="matvar">Mat_VarObject。Struct_Arrayを想定している。</param>
    /// <param name="field_name">フィールド名。</param>
    /// <param name="index">Struct_Arrayオブジェクトが格納している複数のStructオブジェクトを、一次元配列とみなして、走査していくときのインデックス。</param>
    /// <returns>失敗時はNULLを返します。成功時はNULLでない値を返します。失敗条件は不明です。</returns>
    [DllImport(LIBMATIO_DLL_NAME, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Ansi)]
    public unsafe static extern matvar_t* Mat_VarGetStructFieldByName(matvar_t *matvar, string field_name, long index);

    /// <summary>
    /// Struct_Arrayオブジェクトの部分配列を取り出して、一次元配列で返します。
    /// Struct_Arrayのオブジェクトは、MatlabのStruct_Arrayに対応しています。
    /// </summary>
    /// <param name="matvar">Mat_VarObject。Struct_Arrayを想定している。</param>
    /// <param name="start">配列のインデックスの開始位置。</param>
    /// <param name="stride">配列のインデックスの進むステップ幅。</param>
    /// <param name="edge">開始位置からステップ幅ごとに読み込む位置のステップ長。</param>
    /// <param name="copy_fields">フィールドをコピーするかどうか。</param>
    /// <returns>失敗時はNULLを返します。成功時はNULLでない値を返します。失敗条件は不明です。</returns>
    [DllImport(LIBMATIO_DLL_NAME, CallingConvention = CallingConvention.Cdecl, SetLastError = true, CharSet = CharSet.Ansi)]
    public unsafe static extern matvar_t* Mat_VarGetStructsLinear(matvar_t *matvar, int start, int stride, int edge, int copy_fields);

    /// <summary>
    /// Matファイルから、指定した変数のデータを読み込みます。
    /// </summary>
    /// <param name="matFilePath">Matファイルパス。</param>
    /// <param name="matvarName">モデルシミュレーション中に書き込んだMatファイルのグローバル変数名。信号の生成条件の中で使っている名前を指定する必要があります。</param>
    /// <param name="matData">Matファイルから読み込んだ値。</param>
    /// <returns>成功時はtrue。失敗時はfalse。</returns>
    public unsafe static bool GetDoubleScalarMatData(string matFilePath, string matvarName, out double[] matData)
    {
      // The out value stays null on every path that returns false or throws.
      matData = null;
      mat_t* mat = null;
      matvar_t* var = null;

      try
      {
        // OpenMatFile throws instead of returning false when it fails, so this false branch is a
        // fallback only.
        if (!OpenMatFile(matFilePath, out mat))
        {
          return false;
        }

        if (!GetMatvar(mat, matvarName, out var))
        {
          return false;
        }

        // The returned array copies the data out of native memory, so the matvar_t read from the
        // file is freed below.
        matData = GetDoubleScalarMatVar(*var);

        return true;
      }
      finally
      {
        // The finally block always runs; Mat_VarFree and CloseMatFile ignore a null pointer, which
        // covers the cases where reading or opening failed.
        Mat_VarFree(var);
        CloseMatFile(mat);
      }
    }

    /// <summary>
    /// Matファイルから、指定した変数のデータを読み込みます。
    /// </summary>
    /// <param name="matFilePath">Matファイルパス。</param>
    /// <param name="matvarName">モデルシミュレーション中に書き込んだMatファイルのグローバル変数名。信号の生成条件の中で使っている名前を指定する必要があります。</param>
    /// <param name="matData">Matファイルから読み込んだ値。</param>
    /// <returns>成功時はtrue。失敗時はfalse。</returns>
    public unsafe static bool GetDoubleVectorMatData(string matFilePath, string matvarName, out double[,] matData)
    {
      matData = null;
      mat_t* mat = null;
      matvar_t* var = null;

      try
      {
        if (!OpenMatFile(matFilePath, out mat))
        {
          return false;
        }

        if (!GetMatvar(mat, matvarName, out var))
        {
          return false;
        }

        matData = GetDoubleVectorMatVar(*var);

        return true;
      }
      finally
      {
        Mat_VarFree(var);
        CloseMatFile(mat);
      }
    }

    /// <summary>
    /// 時間と値が入った値をmat形式で保存します。
    /// </summary>
    /// <param name="matFilePath">保存先のmatファイル名。</param>
    /// <param name="matvarName">変数名。</param>
    /// <param name="time">時間の配列。</param>
    /// <param name="data">値の配列。</param>
    /// <returns>成功時はtrue。失敗時はfalse。</returns>
    public unsafe static bool WriteMATDoubleData(string matFilePath, string matvarName, double[] time, double[,] data)
    {
      mat_t* mat = null;

      try
      {
        if (!CreateMatFile(matFilePath, out mat))
        {
          return false;
        }

        // Each row holds [time, value columns...]. Rows are taken from the time length, so data
        // must have at least as many rows as time has entries.
        var matdata = new double[time.GetLength(0), data.GetLength(1) + 1];
        for (int i = 0; i < time.GetLength(0); i++)
        {
          matdata[i, 0] = time[i];
        }
        for (int i = 0; i < data.GetLength(0); i++)
        {
          for (int j = 0; j < data.GetLength(1); j++)
          {
            matdata[i, j + 1] = data[i, j];
          }
        }
        // The dims are {columns + 1, rows} and the buffer is filled row by row. MATLAB's
        // column-major layout therefore reads it as the transposed matrix. For example, 3 times
        // with one value column give a 2 x 3 variable whose first row holds the times.
        var dims = new long[] { data.GetLength(1) + 1, time.GetLength(0)}; // Input data is vertically long.
        var vdata = new double[dims[0] * dims[1]];
        int count = 0;
        for (int i = 0; i < matdata.GetLength(0); i++)
        {
          for (int j = 0; j < matdata.GetLength(1); j++)
          {
            vdata[count++] = matdata[i, j];
          }
        }

        matvar_t* matvar;
        // Rank 2 matches the two entries in dims; the option 0 is passed through to Mat_VarCreate.
        if (!CreateMatvar(
          matvarName, matio_classes.MAT_C_DOUBLE, matio_types.MAT_T_DOUBLE, 2, dims, vdata, 0, out matvar))
        {
          return false;
        }
        // WriteMatvar frees matvar whether or not the write succeeds, so it must not be used
        // afterwards.
        if (!WriteMatvar(mat, matvar, matio_compression.MAT_COMPRESSION_NONE))
        {
          return false;
        }

        return true;
      }
      finally
      {
        // The file is closed on every path. A variable created but not written because of an
        // exception before WriteMatvar is never freed.
        CloseMatFile(mat);
      }
    }

    /// <summary>
    /// Matvarから1次元のdouble配列を読み込みます。
    /// </summary>
    /// <param name="matvar">Matファイル変数オブジェクト。</param>
    /// <returns>読み込んだ値。</returns>
    public unsafe static double[] GetDoubleScalarMatVar(matvar_t matvar)
    {
      // A variable is rejected only when both dimensions exceed 1; a 1 x N or N x 1 variable is
      // accepted. Both dims entries are read, so rank must be at least 2.
      if (*matvar.dims > 1 && matvar.dims[1] > 1)
      {
        throw new InvalidOperationException("two-dimensional is not supported.");
      }

      var dims = new long[] { *matvar.dims };
      // For a row vector (1 x N) the length comes from dims[1]; otherwise it comes from dims[0].
      if (matvar.dims[1] > 1)
      {
        dims[0] = matvar.dims[1];
      }

      var data = new double[dims[0]];
      for (int i = 0; i < dims[0]; i++)
      {
        // The data is read as raw doubles with no class check, so the variable must be
        // MAT_C_DOUBLE. Any other type gives meaningless values.
        data[i] = ((double*)matvar.data)[i];
      }

      return data;
    }

    /// <summary>
    /// Matvarから2次元のdouble配列を読み込みます。
    /// </summary>
    /// <param name="matvar">Matファイル変数オブジェクト。</param>
    /// <returns>読み込んだ値。</returns>
    public unsafe static double[,] GetDoubleVectorMatVar(matvar_t matvar)
    {
      if (matvar.rank > 2)
      {
        throw new InvalidOperationException("Three-dimensional is not supported.");
      }

      // The first dimension is swapped with the second only when it is greater than 1. The buffer
      // is then copied in order, so the result is the transpose of MATLAB's column-major layout.
      var dims = new long[] { *matvar.dims, matvar.dims[1] };
      if (*matvar.dims > 1)
      {
        dims[0] = matvar.dims[1];
        dims[1] = *matvar.dims;
      }

      var data = new double[dims[0], dims[1]];
      int ii = 0;
      for (int i = 0; i < dims[0]; i++)
      {
        for (int j = 0; j < dims[1]; j++)
        {
          data[i, j] = ((double*)matvar.data)[ii++];
        }
      }

      return data;
    }

    /// <summary>
    /// Matvarから文字列を読み込みます。
    /// </summary>
    /// <param name="matvar">Matファイル変数オブジェクト。</param>
    /// <returns>読み込んだ文字列。</returns>
    public unsafe static string GetStringMatVar(matvar_t matvar)
    {
      var data = new StringBuilder();
      // The length comes from dims[1], so a 1 x N character row is expected. Each byte is widened
      // directly to a char, so only single-byte text comes through as written.
      var len = matvar.dims[1];
      for (int i = 0; i < len; i++)
      {
        var chr = ((byte*)matvar.data)[i];
        data.Append((char)chr);
      }

      return data.ToString();
    }

    /// <summary>
    /// Matファイルを開きます。
    /// </summary>
    /// <param name="filePath">Matファイルのパス。</param>
    /// <param name="mat">Matファイルオブジェクト。</param>
    /// <returns>成功時はtrue。失敗時はfalse。</returns>
    public unsafe static bool OpenMatFile(string filePath, out mat_t* mat)
    {
      mat = null;
      try
      {
        // A missing file and a wrong extension are both turned into "Failed to read the mat file."
        // by the catch-all below; the original message is lost.
        if (!File.Exists(filePath))
        {
          throw new FileNotFoundException(filePath);
        }
        else if (!string.Equals(
          Path.GetExtension(filePath), ".mat", StringComparison.OrdinalIgnoreCase))
        {
          throw new InvalidOperationException("This server supports mat file.");
        }
        mat = Mat_Open(filePath, mat_acc.MAT_ACC_RDONLY);
        if (mat == null)
        {
          throw new Exception();
        }
      }
      catch (OutOfMemoryException)
      {
        throw new OutOfMemoryException("Out of memory exception has occurred.");
      }
      catch
      {
        throw new InvalidOperationException("Failed to read the mat file.");
      }
      return true;
    }

    /// <summary>
    /// Matファイルを閉じます。
    /// </summary>
    /// <param name="mat">Matファイルオブジェクト。</param>
    public unsafe static void CloseMatFile(mat_t* mat)
    {
      if (mat != null)
      {
        // The return code of Mat_Close is ignored.
        Mat_Close(mat);
      }
    }

    /// <summary>
    /// Matファイルから変数を読み込みます。
    /// </summary>
    /// <param name="mat">Matファイルオブジェクト。</param>
    /// <param name="matvarName">モデルシミュレーション中に書き込んだMatファイル変数名。信号の生成条件の中で使っている名前を指定する必要があります。</param>
    /// <param name="matvar">Matファイル変数オブジェクト。</param>
    /// <returns>成功時はtrue。失敗時はfalse。</returns>
    public unsafe static bool GetMatvar(mat_t* mat, string matvarName, out matvar_t* matvar)
    {
      matvar = null;
      matvar_t* matvarr = null;
      try
      {
        matvarr = Mat_VarRead(mat, matvarName);
        if (matvarr == null)
        {
          throw new Exception();
        }
      }
      catch (OutOfMemoryException)
      {
        throw new OutOfMemoryException("Out of memory exception has occurred.");
      }
      catch
      {
        throw new InvalidOperationException("Mat variable \"" + matvarName + "\" not exist.");
      }
      // The caller frees the variable with Mat_VarFree once its data has been copied out.
      matvar = matvarr;
      return true;
    }

    /// <summary>
    /// Matファイルから順番に変数を読み込みます。
    /// </summary>
    /// <param name="mat">Matファイルオブジェクト。</param>
    /// <param name="matvar">Matファイル変数オブジェクト。</param>
    /// <returns>成功時はtrue。読み込む変数がない場合はfalse。</returns>
    public unsafe static bool GetMatvarNext(mat_t* mat, out matvar_t matvar)
    {
      matvar = new matvar_t();
      matvar_t* matvarr = null;
      try
      {
        matvarr = Mat_VarReadNext(mat);
        if (matvarr == null)
        {
          // The end of the file is the only case that returns false; every other failure throws.
          return false;
        }
      }
      catch (OutOfMemoryException)
      {
        throw new OutOfMemoryException("Out of memory exception has occurred.");
      }
      catch
      {
        throw new InvalidOperationException("Mat variable does not exist.");
      }
      matvar = *matvarr;
      return true;
    }

    /// <summary>
    /// Structタイプの親変数から、指定したフィールド名の子変数を取り出します。
    /// </summary>
    /// <param name="matvarStruct">Matファイル構造体変数（Structタイプの親変数）。</param>
    /// <param name="fieldName">モデルシミュレーション中に書き込んだ子変数名。信号の生成条件の中で使っている名前を指定する必要があります。</param>
    /// <param name="matvar">Matファイル変数（子変数）オブジェクト。</param>
    /// <returns>成功時はtrue。失敗時はfalse。</returns>
    public unsafe static bool GetMatvarStructFieldByName(matvar_t matvarStruct, string fieldName, out matvar_t matvar)
    {
      matvar_t* matvarr = null;
      try
      {
        // Only struct index 0 is searched. The address of the by-value copy is passed, and the
        // native side reads fields through the pointers that copy holds.
        matvarr = Mat_VarGetStructFieldByName(&matvarStruct, fieldName, 0);
        if (matvarr == null)
        {
          throw new Exception();
        }
      }
      catch (OutOfMemoryException)
      {
        throw new OutOfMemoryException("Out of memory exception has occurred.");
      }
      catch
      {
        throw new InvalidOperationException("Struct field \"" + fieldName + "\" not exist.");
      }
      matvar = *matvarr;
      return true;
    }

    /// <summary>
    /// Struct配列から、指定したインデックスの要素を取り出します。
    /// </summary>
    /// <param name="matvarStructArray">Matファイル構造体変数（Structタイプの親変数）。</param>
    /// <param name="index">取り出す要素のインデックス。</param>
    /// <param name="matvar">Matファイル変数（子変数）オブジェクト。</param>
    /// <returns>成功時はtrue。失敗時はfalse。</returns>
    public unsafe static bool GetMatvarStructsByIndex(matvar_t matvarStructArray, int index, out matvar_t matvar)
    {
      matvar_t* matvarr = null;
      try
      {
        // A stride and edge of 1 select the single element at index. The copy_fields value of 0 is
        // passed through as is.
        matvarr = Mat_VarGetStructsLinear(&matvarStructArray, index, 1, 1, 0);
        if (matvarr == null)
        {
          throw new Exception();
        }
      }
      catch (OutOfMemoryException)
      {
        throw new OutOfMemoryException("Out of memory exception has occurred.");
      }
      catch
      {
        throw new InvalidOperationException("Struct array \"" + index + "\" not exist.");
      }
      matvar = *matvarr;
      return true;
    }

    /// <summary>
    /// MATLAB version 5形式のMatファイルを新規に作成します。
    /// </summary>
    /// <param name="filePath">保存先のmatファイル名。</param>
    /// <param name="mat">Matファイルオブジェクト。</param>
    /// <returns>成功時はtrue。失敗時はfalse。</returns>
    public unsafe static bool CreateMatFile(string filePath, out mat_t* mat)
    {
      mat = null;
      try
      {
        // A null header string makes the library write its default header. An existing file of the
        // same name is replaced.
        mat = Mat_CreateVer(filePath, null, mat_ft.MAT_FT_MAT5);
        if (mat == null)
        {
          throw new Exception();
        }
      }
      catch (OutOfMemoryException)
      {
        throw new OutOfMemoryException("Out of memory exception has occurred.");
      }
      catch
      {
        throw new InvalidOperationException("Failed to create the mat file.");
      }
      return true;
    }

    /// <summary>
    /// matvar_t構造体を生成し、初期値を設定します。
    /// </summary>
    /// <param name="name">変数の名前。</param>
    /// <param name="class_type">Matlabクラス型。</param>
    /// <param name="data_type">Matlab型。</param>
    /// <param name="rank">次元数。</param>
    /// <param name="dims">各次元の要素数。</param>
    /// <param name="data">Matlabの型と合致したデータ型にしてください。</param>
    /// <param name="opt">MATに保存しないとき（MATファイルへの書き込み構造体に変換するのみ）は0。MATに保存するとき、必要に応じてオプションを指定します。</param>
    /// <param name="matvar">matvar_t構造体のオブジェクト。</param>
    /// <returns>成功時はtrue。失敗時はfalse。</returns>
    public unsafe static bool CreateMatvar(string name, matio_classes class_type, matio_types data_type, int rank, long[] dims, double[] data, int opt, out matvar_t* matvar)
    {
      matvar_t* matvarr = null;

      IntPtr cdata;
      if (data != null)
      {
        int count = data.Count();
        // Both unmanaged buffers allocated here are freed once Mat_VarCreate has returned.
        cdata = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(double)) * count);
        Marshal.Copy(data, 0, cdata, count);
      }
      else
      {
        cdata = IntPtr.Zero;
      }

      int dimCount = dims.Count();
      IntPtr cdims = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(long)) * dimCount);
      // Marshal.Copy of long[] writes 64-bit dimension values, so the native size type must be 64
      // bits wide for these dims to be read correctly.
      Marshal.Copy(dims, 0, cdims, dimCount);

      try
      {
        // The data is passed with opt as given. With opt 0 the library copies dims and cdata into
        // the returned variable.
        matvarr = Mat_VarCreate(name, class_type, data_type, rank, cdims, cdata, opt);
        if (matvarr == null)
        {
          throw new Exception();
        }
      }
      catch (OutOfMemoryException)
      {
        throw new OutOfMemoryException("Out of memory exception has occurred.");
      }
      catch
      {
        throw new InvalidOperationException("Failed to create the mat variable.");
      }
      finally
      {
        Marshal.FreeCoTaskMem(cdata);
        Marshal.FreeCoTaskMem(cdims);
      }

      matvar = matvarr;
      return true;
    }

    /// <summary>
    /// matvar_t構造体の変数を保存します。
    /// </summary>
    /// <param name="mat">mat_t構造体オブジェクト。</param>
    /// <param name="matvar">matvar_t構造体オブジェクト。</param>
    /// <param name="compress">圧縮オプション。</param>
    /// <returns>成功時はtrue。失敗時はfalse。</returns>
    public unsafe static bool WriteMatvar(mat_t* mat, matvar_t* matvar, matio_compression compress)
    {
      try
      {
        int code = Mat_VarWrite(mat, matvar, compress);
        // The variable is freed before the return code is checked, so failure and success both
        // leave it released.
        Mat_VarFree(matvar); // To be sure there is no memory leak
        if (code != 0)
        {
          throw new Exception();
        }
      }
      catch (OutOfMemoryException)
      {
        throw new OutOfMemoryException("Out of memory exception has occurred.");
      }
      catch
      {
        throw new InvalidOperationException("Failed to write the mat variable.");
      }
      return true;
    }
  }
}
