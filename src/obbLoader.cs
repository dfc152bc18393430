/*
 * Checks on Android that the Google Play expansion (OBB) files are present before loading
 * nextSceneName asynchronously, and only logs an error if setup fails. If the main or patch path
 * is missing, it requests a fetch and polls every half second for the main file. It then opens
 * that file through WWW, and isInit is set once no error comes back.
 */
using UnityEngine;
using System.Collections;

public class ObbLoader : MonoBehaviour {
	public string nextSceneName;

	private string expansionFilePath;
	private bool isInit = false;

	//--------------------------------------------------------

	IEnumerator Start ()
	{
		//コルーチンの呼出し。これが終わるまで待つ。
		yield return StartCoroutine( CheckAndDownLoadOBBCoroutine() );

		//メインシーンをロードがコケたら止める。
		if ( isInit ) {
			// Only reached in the order Start sets up: the check coroutine has finished and set
			// isInit.
			Application.LoadLevelAsync( nextSceneName );
		}else {
			Debug.LogError( "初期化失敗" );
		}

		yield return 0;
	}

	IEnumerator CheckAndDownLoadOBBCoroutine()
	{
		expansionFilePath = GooglePlayDownloader.GetExpansionFilePath();
		if ( expansionFilePath == null ) {
			Debug.LogError( "External storage is not available!" );
			yield break;
		}

		string mainPath = GooglePlayDownloader.GetMainOBBPath( expansionFilePath );
		string patchPath = GooglePlayDownloader.GetPatchOBBPath( expansionFilePath );

		// Either missing path starts the fetch, but the wait that follows checks only the main
		// path.
		if ( mainPath == null || patchPath == null ) {
			GooglePlayDownloader.FetchOBB();

			// Waiting downloading complete.
			yield return StartCoroutine( CheckDownloadCoroutine() );
		} else {
			isInit = true;
		}
	}

	IEnumerator CheckDownloadCoroutine()
	{
		string mainPath = null;
		// Polls with no upper limit until the main OBB path appears.
		do {
			mainPath = GooglePlayDownloader.GetMainOBBPath( expansionFilePath );
			yield return new WaitForSeconds(0.5f);
		} while ( mainPath == null );

		WWW www = WWW.LoadFromCacheOrDownload( "file://" + mainPath, 0 );	
		// Wait for download(ダウンロードが完了するまで待つ)
		yield return www;
		if ( www.error != null )  {
			Debug.LogError( "WWW error : " + www.error);
		}else {   // Ok !
			isInit = true;
		}
	}
}
