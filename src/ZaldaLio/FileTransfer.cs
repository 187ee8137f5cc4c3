/*
 * Uploads a local file's text content to ServerScriptURL as a form POST with the user ID, file
 * name and folder, optionally encrypting it first; SendFile starts the coroutine only when the
 * file exists.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic; //Dictionaries and Lists
using System.IO; //reading and writing to a file

using System.Net.Mail;

using col=ZaldaLio.col;
using UnityEngine.AI;

namespace ZaldaLio
{
public class FileTransfer : MonoBehaviour {
	public string ServerScriptURL="http://files.example/Upload/Upload.php";

	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened instance.
	/// </summary>
	public static FileTransfer Instance;

	void Awake()
	{
	Instance=this;
	}
	
	public void SendFile(string path, string WebFolder="", bool Encrypt=false, string filename="", bool copy=false)
	{
	if (File.Exists(path))
	StartCoroutine(SendFileC(path,WebFolder,Encrypt,filename,copy));
	}
	
	public IEnumerator SendFileC(string path, string WebFolder="", bool Encrypt=false, string filename="", bool copy=false)
	{
	// An existing path+"_copy" is overwritten. The copy is what gets sent.
	if (copy){
	File.Copy(path,path+"_copy",true);
	path=path+"_copy";
	}

	// With copy set and no filename, the uploaded name carries the suffix, e.g. save.txt becomes
	// save.txt_copy.
	if (filename==string.Empty)
	filename=Path.GetFileName(path);

	StreamReader file=new StreamReader(path);
	string content=file.ReadToEnd();
	file.Close();

	if (Encrypt)
    content=Encryption.Encrypt(content);

	WWWForm form=new WWWForm();
	form.AddField("UserID",GD.user.UserID);
	form.AddField("FileName",filename);
	form.AddField("Folder",WebFolder);
	form.AddField("Content",content);

	WWW w=new WWW(ServerScriptURL,form);
	
	// Waits for the request to finish; the response is not read.
	yield return w;
	}
}
}
