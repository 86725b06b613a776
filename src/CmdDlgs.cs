/*
 * Declares the callback types for command results, best-score lists and fade completion.
 */
using UnityEngine;

public delegate void CmdDlg(string[] resdata, bool ok, string errmsg);

public delegate void CmdGetBestsDlg(string[] fn, string[] desc, string[] names, string[] dif, bool ok, string errmsg);

public delegate void FadeDone();
