/*
 * Draws an error label and a "タイトルに戻る" button through OnGUI while active. DispErrorDialog hides
 * the main web view and sets the label. The enum overload reads the text from errorMessage; for
 * SessionTimeOut it also clears three BaseWebView cookie values and plays the cancel sound. Start
 * looks up SoundControl and MainWebView under "Singleton", so DispErrorDialog works only after
 * Start. Pressing the button plays the decide sound and hides the dialog.
 */
using UnityEngine;

public class ErrorDialog : MonoBehaviour {
	
	public enum ErrorMessageID {
		SessionTimeOut,
		Other		
	}
	
	/// <summary>
	/// Indexed by (int)ErrorMessageID, so the order must match the enum.
	/// </summary>
	public string[] errorMessage = {
		"セッションが切れました",
		"原因不明のエラーが発生しました"
	};
	
	private SoundControl soundControl = null;
	private MainWebView mainWebView = null;
	
	private ErrorMessageID errorMessageID = ErrorMessageID.SessionTimeOut;
	private string errorLabel = string.Empty;
	private bool  isActive = false;
	public bool IsActive { get { return isActive; } }
	
	void Awake(){
		isActive		= false;
	}
	
	void Start(){
		GameObject mainObject = GameObject.Find("Singleton");
		soundControl = mainObject.GetComponentInChildren<SoundControl>();
		mainWebView = mainObject.GetComponentInChildren<MainWebView>();
	}
	
	public void DispErrorDialog ( ErrorMessageID id ) {
		
		mainWebView.SetWebViewVisible( false );
		
		isActive			= true;
		errorMessageID		= id;
		errorLabel			= errorMessage[(int)id];
		
		if( id == ErrorMessageID.SessionTimeOut ){
			BaseWebView.CakeCookie_SID	= "";
			BaseWebView.CakeCookie_g	= "";
			BaseWebView.CakeCookie_u	= "";
		}
		
		soundControl.PlaySe( SoundControl.SE.CANCEL );
	}
	
	/// <summary>
	/// Unlike the enum overload, this one leaves errorMessageID, the cookies and the sound
	/// unchanged.
	/// </summary>
	public void DispErrorDialog ( string mess ) {
		
		mainWebView.SetWebViewVisible( false );
		
		isActive			= true;
		errorLabel			= mess;
	}

	public void EndErrorDialog () {
		isActive			= false;
	}
		
	public void OnGUI () {
		
		if( !isActive ) return;
		ScreenControl.guiLabel( new Rect( 00, 130, 120, 40 ), errorLabel, 0f );
		if( ScreenControl.guiButton( new Rect( 10 , 170, 300 , 40 ), "タイトルに戻る", 0f ) ) {
			soundControl.PlaySe( SoundControl.SE.DECIDE );
			isActive			= false;
		}
	}
}
