using UnityEngine;

/// <summary>
/// Thin wrapper over the Android PushUnityPlugin Java object; every method besides the two receive
/// handlers forwards to pushPlugin, so createPlugin must be called first.
/// </summary>
public class DRATADEXPushPlugin : MonoBehaviour 
{
	#region *** interface ***	
	private DRATADEXPushCallback pushCB;
	private AndroidJavaObject pushPlugin;
	#endregion
	
	/// <summary>
	/// Push source kinds; the *_FALSE and *_TRUE values below are the state codes returned by
	/// getPush, getSound and getVib.
	/// </summary>
	public const int GCMPush = 1;
	public const int LocalPush = 2;
	
	public const int DEFAULT_FALSE = 0;
	public const int DEFAULT_TRUE = 1;
	public const int USER_FALSE = 2;
	public const int USER_TRUE = 3;
	#region *** etc methods ***
	/// <summary>
	/// Fetches the current Unity activity and passes it to the Java constructor, which needs it as
	/// its context.
	/// </summary>
	public void createPlugin()
	{
		//현재 액티비티 획득
		AndroidJavaClass currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject objActivity = currentActivity.GetStatic<AndroidJavaObject>("currentActivity");
		
		//유니티 플러그인 인스턴스 생성
		pushPlugin = new AndroidJavaObject("com.galrarex.module.push.unityplugin.PushUnityPlugin", objActivity);
	}
	
	/// <summary>
	/// 모듈 버전을 반환한다.
	/// </summary>
	/// <returns>
	/// 성공 : 모듈 버전
	/// </returns>
	public string getVersion()
	{
		return pushPlugin.Call<string>("getVersion");
	}
	
	/// <summary>
	/// 최초기동 시 기본 Push 옵션을 강제적으로 변경작업을 수행함
	/// 설정된 값에 따라 모든 Push를 차단한다.
	/// 
	/// 최초 기동시 사용자에 의한 설정값을 무시하고 강제적으로 해당 값으로 기본값을 설정한다.
	/// - 최초 설정 : DEFAULT_TRUE or DEFAULT_FALSE
	/// - 사용자 설정 : USER_TRUE or USER_FALSE
	/// </summary>
	/// <param name='push'>
	/// 새로운 사용자에 대한 최초 Push 설정값
	/// </param>
	public void setPush(int push)
	{
		pushPlugin.Call("setPush", push);
	}
	
	/// <summary> 
	/// 메시지 수신 시 발생음 출력여부 설정 최초기동과 상관없이 변경 가능함 (USER_TRUE or USER_FALSE로 설정 됨)
	/// </summary>
	/// <param name='sound'>
	/// 설정값
	/// </param>
	public void setSound(int sound)
	{
		pushPlugin.Call("setSound", sound);
	}
	
	/// <summary>
	/// 메시지 수신 시 진동울림 여부 설정 최초기동과 상관없이 변경 가능함 (USER_TRUE or USER_FALSE로 설정 됨)
	/// </summary>
	/// <param name='vib'>
	/// 설정값
	/// </param>
	public void setVib(int vib)
	{
		pushPlugin.Call("setVib", vib);
	}
	
	/// <summary>
	/// Push 수신에 대한 제어값을 반환한다. (ON or OFF값을 반환함) (DEFAULT_FALSE, DEFAULT_TRUE, USER_FALSE, USER_TRUE)
	/// </summary>
	/// <returns>
	/// DEFAULT_FALSE = 0,
	/// DEFAULT_TRUE = 1,
	/// USER_FALSE = 2,
	/// USER_TRUE = 3
	/// </returns>
	public int getPush()
	{
		return pushPlugin.Call<int>("getPush");
	}
	
	/// <summary>
	/// Push 수신에 대한 메시지 수신시 출력음 여부 설정값을 반환한다. (ON or OFF값을 반환함) (USER_FALSE or USER_TRUE)
	/// </summary>
	/// <returns>
	/// USER_FALSE = 2,
    /// USER_TRUE = 3
	/// </returns>
	public int getSound()
	{
		return pushPlugin.Call<int>("getSound");
	}
	
	/// <summary>
	/// Push 수신에 대한 메시지 수신시 진동 울림 여부 설정값을 반환한다. (ON or OFF값을 반환함) (USER_FALSE or USER_TRUE)
	/// </summary>
	/// <returns>
	/// USER_FALSE = 2,
	/// USER_TRUE = 3
	/// </returns>
	public int getVib()
	{
		return pushPlugin.Call<int>("getVib");
	}
	
	/// <summary>
	/// 로컬 푸쉬에 등록한다.
	/// </summary>
	/// <param name='pushID'>
	/// 로컬 푸쉬 등록에 사용되는 ID, 이 값은 로컬 푸쉬 등록해제에 사용된다.
	/// </param>
	/// <param name='title'>
	/// Status Bar에 제목으로 사용되는 값, (볼드체로 표시됨)
	/// </param>
	/// <param name='msg'>
	/// Status Bar에 내용으로 사용되는 값, (보통체로 표시됨)
	/// </param>
	/// <param name='ticker'>
	/// Status Bar에 발생 시 열어보게 하도록 하는 값
	/// </param>
	/// <param name='type'>
	/// Local Push 발생 시 표현 유형
	/// 값은 반드시 bar,popup,sound,vibration 순서로 작성해야 합니다.
	///  - bar : 상태표시줄에 표시할 경우 "bar" 라고 기입
	///	 - popup : 화면 중앙에 pop-up 메시지로 출력할 경우 "popup" 라고 기입
	///	 - sound : 푸시 수신 시 발생 할 음성을 설정할 경우 로컬에있는 음성파일의 파일명을 기입
	///   - vibration : 진동 울림 설정 시 "vib" 라고 기입
	/// 예) "bar" 
	/// 예) "bar,popup"
	/// 예) "bar,popup,sound_2"
	/// 예) "bar,popup,sound_3,vib"
	/// 예) "bar,vib"
	/// </param>
	/// <param name='icon'>
	/// Notification에 사용하는 리소스의 파일명 (ImageName.png, ImageName.jpg)
	/// 와 같이 파일명을 기입한다.
	///  - // 파일위치가 Assets/Plugins/Android/res/drawable-* 일 경우 "ImageName.png" 또는 "ImageName" 라고 기입
	///  - // 파일위치가 Temp/StagingArea/res/drawable-* 가 "공유"되어 있을 경우 "ImageName.png" 또는 "ImageName" 라고 기입
	///  - // 파일위치가 Temp/StagingArea/res/drawable-* 가 "공유"되어 있지 않은 경우 "Temp/StagingArea/res/drawable-ldpi/ImageName.jpg" 와 같이 기입한다.
	/// </param>
	/// <param name='sound'>
	/// 푸시 수신 시 알림 설정이 되어 있을 경우 플레이 음 설정.
	/// 예) "title_2"
	/// 파일이 없거나 해당파일을 찾지 못한 경우 시스템 기본값으로 설정됨.
	/// 
	/// 제한사항
	///  - 이 기능은 안드로이드의 Android 2.2 이상부터 지원 됨.
	///  - 사운드 파일의 길이는 대략 5초미만으로 해야 함.
	///  - 사운드 파일의 포맷은 mp3, ogg 이어야 함.
	/// </param>
	/// <param name='active'>
	/// 푸시 클릭 시 수행 할 액티비티 설정
	/// 예) "app" 이라고 기입할 경우 어플리케이션을 수행한다.
	/// 예) "browser|||http://www.google.com" 이라고 기입할 경우 웹 브라우저를 수행하고 URL을 호출한다.
	/// 예) "market|||패키지명|||마켓URL" 이라고 기입할 경우 마켓을 수행하고 패키지명에 해당하는 앱을 보여준다.
	/// </param>
	/// <param name='after'>
	/// Local Push가 발생할 시점.
	/// 단위 : 초(second)
	/// </param>
	public void registerLocalpush(int pushID, string title, string msg, string ticker, string type, string icon, string sound, string active, long after)
	{
		pushPlugin.Call("registerLocalpush", pushID, title, msg, ticker, type, icon, sound, active, after);
	}
	
	/// <summary>
	/// 로컬 푸쉬에 등록한다.
	/// </summary>
	/// <param name='pushID'>
	/// 로컬 푸쉬 등록에 사용되는 ID, 이 값은 로컬 푸쉬 등록해제에 사용된다.
	/// </param>
	/// <param name='title'>
	/// Status Bar에 제목으로 사용되는 값, (볼드체로 표시됨)
	/// </param>
	/// <param name='msg'>
	/// Status Bar에 내용으로 사용되는 값, (보통체로 표시됨)
	/// </param>
	/// <param name='ticker'>
	/// Status Bar에 발생 시 열어보게 하도록 하는 값
	/// </param>
	/// <param name='type'>
	/// Local Push 발생 시 표현 유형
	/// 값은 반드시 bar,popup,sound,vibration 순서로 작성해야 합니다.
	///  - bar : 상태표시줄에 표시할 경우 "bar" 라고 기입
	///	 - popup : 화면 중앙에 pop-up 메시로 출력할 경우 "popup" 라고 기입
	///	 - sound : 푸시 수신 시 발생 할 음성을 설정할 경우 로컬에있는 음성파일의 파일명을 기입
	///   - vibration : 진동 울림 설정 시 "vib" 라고 기입
	/// 예) "bar" 
	/// 예) "bar,popup"
	/// 예) "bar,popup,sound_2"
	/// 예) "bar,popup,sound_3,vib"
	/// 예) "bar,vib"
	/// </param>
	/// <param name='icon'>
	/// Notification에 사용하는 리소스의 파일명 (ImageName.png, ImageName.jpg)
	/// 와 같이 파일명을 기입한다.
	///  - // 파일위치가 Assets/Plugins/Android/res/drawable-* 일 경우 "ImageName.png" 또는 "ImageName" 라고 기입
	///  - // 파일위치가 Temp/StagingArea/res/drawable-* 가 "공유"되어 있을 경우 "ImageName.png" 또는 "ImageName" 라고 기입
	///  - // 파일위치가 Temp/StagingArea/res/drawable-* 가 "공유"되어 있지 않은 경우 "Temp/StagingArea/res/drawable-ldpi/ImageName.jpg" 와 같이 기입한다.
	/// </param>
	/// <param name='sound'>
	/// 푸시 수신 시 알림 설정이 되어 있을 경우 플레이 음 설정.
	/// 예) "title_2"
	/// 파일이 없거나 해당파일을 찾지 못한 경우 시스템 기본값으로 설정됨.
	/// 
	/// 제한사항
	///  - 이 기능은 안드로이드의 Android 2.2 이상부터 지원 됨.
	///  - 사운드 파일의 길이는 대략 5초미만으로 해야 함.
	///  - 사운드 파일의 포맷은 mp3, ogg 이어야 함.
	/// </param>
	/// <param name='active'>
	/// 푸시 클릭 시 수행 할 액티비티 설정
	/// 예) "app" 이라고 기입할 경우 어플리케이션을 수행한다.
	/// 예) "browser|||http://www.google.com" 이라고 기입할 경우 웹 브라우저를 수행하고 URL을 호출한다.
	/// 예) "market|||패키지명|||마켓URL" 이라고 기입할 경우 마켓을 수행하고 패키지명에 해당하는 앱을 보여준다.
	/// </param>
	/// <param name='after'>
	/// Local Push가 발생할 시점.
	/// 단위 : 초(second)
	/// </param>
	public void registerLocalpush(int pushID, string title, string msg, string ticker, string type, string icon, string sound, string active, long after, string broadcastAction)
	{
		pushPlugin.Call("registerLocalpush", pushID, title, msg, ticker, type, icon, sound, active, after, broadcastAction);
	}

	/// <summary>
	/// 로컬 푸쉬에 등록한다.
	/// </summary>
	/// <param name='pushID'>
	/// 로컬 푸쉬 등록에 사용되는 ID, 이 값은 로컬 푸쉬 등록해제에 사용된다.
	/// </param>
	/// <param name='title'>
	/// Status Bar에 제목으로 사용되는 값, (볼드체로 표시됨)
	/// </param>
	/// <param name='msg'>
	/// Status Bar에 내용으로 사용되는 값, (보통체로 표시됨)
	/// </param>
	/// <param name='bigmsg'>
	/// 확장된 Status Bar에 내용으로 사용되는 값, (보통체로 표시됨)
	/// 값을 넣지 않을 경우 msg의 값과 동일하게 설정됨
	/// 발광 시 최초로 여러줄일 경우 잘린 영역이 출력되고 Bar를 당겼을 경우 나머지 영역을 전체 표시함
	/// </param>
	/// <param name='ticker'>
	/// Status Bar에 발생 시 열어보게 하도록 하는 값
	/// </param>
	/// <param name='type'>
	/// Local Push 발생 시 표현 유형
	/// 값은 반드시 bar,popup,sound,vibration 순서로 작성해야 합니다.
	///  - bar : 상태표시줄에 표시할 경우 "bar" 라고 기입
	///	 - popup : 화면 중앙에 pop-up 메시직 출력할 경우 "popup" 라고 기입
	///	 - sound : 푸시 수신 시 발생 할 음성을 설정할 경우 로컬에있는 음성파일의 파일명을 기입
	///   - vibration : 진동 울림 설정 시 "vib" 라고 기입
	/// 예) "bar" 
	/// 예) "bar,popup"
	/// 예) "bar,popup,sound_2"
	/// 예) "bar,popup,sound_3,vib"
	/// 예) "bar,vib"
	/// </param>
	/// <param name='icon'>
	/// Notification에 사용하는 리소스의 파일명 (ImageName.png, ImageName.jpg)
	/// 와 같이 파일명을 기입한다.
	///  - // 파일위치가 Assets/Plugins/Android/res/drawable-* 일 경우 "ImageName.png" 또는 "ImageName" 라고 기입
	///  - // 파일위치가 Temp/StagingArea/res/drawable-* 가 "공유"되어 있을 경우 "ImageName.png" 또는 "ImageName" 라고 기입
	///  - // 파일위치가 Temp/StagingArea/res/drawable-* 가 "공유"되어 있지 않은 경우 "Temp/StagingArea/res/drawable-ldpi/ImageName.jpg" 와 같이 기입한다.
	/// </param>
	/// <param name='sound'>
	/// 푸시 수신 시 알림 설정이 되어 있을 경우 플레이 음 설정.
	/// 예) "title_2"
	/// 파일이 없거나 해당파일을 찾지 못한 경우 시스템 기본값으로 설정됨.
	/// 
	/// 제한사항
	///  - 이 기능은 안드로이드의 Android 2.2 이상부터 지원 됨.
	///  - 사운드 파일의 길이는 대략 5초미만으로 해야 함.
	///  - 사운드 파일의 포맷은 mp3, ogg 이어야 함.
	/// </param>
	/// <param name='active'>
	/// 푸시 클릭 시 수행 할 액티비티 설정
	/// 예) "app" 이라고 기입할 경우 어플리케이션을 수행한다.
	/// 예) "browser|||http://www.google.com" 이라고 기입할 경우 웹 브라우저를 수행하고 URL을 호출한다.
	/// 예) "market|||패키지명|||마켓URL" 이라고 기입할 경우 마켓을 수행하고 패키지명에 해당하는 앱을 보여준다.
	/// </param>
	/// <param name='after'>
	/// Local Push가 발생할 시점.
	/// 단위 : 초(second)
	/// </param>
	public void registerLocalpush(int pushID, string title, string msg, string bigmsg, string ticker, string type, 
									string icon, string sound, string active, long after, string broadcastAction)
	{
		pushPlugin.Call("registerLocalpush", pushID, title, msg, bigmsg, ticker, type, icon, sound, active, after, broadcastAction);
	}
	
	/// <summary>
	/// 로컬 푸쉬에 등록한다.
	/// </summary>
	/// <param name='pushID'>
	/// 로컬 푸쉬 등록에 사용되는 ID, 이 값은 로컬 푸쉬 등록해제에 사용된다.
	/// </param>
	/// <param name='title'>
	/// Status Bar에 제목으로 사용되는 값, (볼드체로 표시됨)
	/// </param>
	/// <param name='msg'>
	/// Status Bar에 내용으로 사용되는 값, (보통체로 표시됨)
	/// </param>
	/// <param name='bigmsg'>
	/// 확장된 Status Bar에 내용으로 사용되는 값, (보통체로 표시됨)
	/// 값을 넣지 않을 경우 msg의 값과 동일하게 설정됨
	/// 발광 시 최초로 여러줄일 경우 잘린 영역이 출력되고 Bar를 당겼을 경우 나머지 영역을 전체 표시함
	/// </param>
	/// <param name='ticker'>
	/// Status Bar에 발생 시 열어보게 하도록 하는 값
	/// </param>
	/// <param name='type'>
	/// Local Push 발생 시 표현 유형
	/// 값은 반드시 bar,popup,sound,vibration 순서로 작성해야 합니다.
	///  - bar : 상태표시줄에 표시할 경우 "bar" 라고 기입
	///	 - popup : 화면 중앙에 pop-up 메시직 출력할 경우 "popup" 라고 기입
	///	 - sound : 푸시 수신 시 발생 할 음성을 설정할 경우 로컬에있는 음성파일의 파일명을 기입
	///   - vibration : 진동 울림 설정 시 "vib" 라고 기입
	/// 예) "bar" 
	/// 예) "bar,popup"
	/// 예) "bar,popup,sound_2"
	/// 예) "bar,popup,sound_3,vib"
	/// 예) "bar,vib"
	/// </param>
	/// <param name='icon'>
	/// Notification에 사용하는 리소스의 파일명 (ImageName.png, ImageName.jpg)
	/// 와 같이 파일명을 기입한다.
	///  - // 파일위치가 Assets/Plugins/Android/res/drawable-* 일 경우 "ImageName.png" 또는 "ImageName" 라고 기입
	///  - // 파일위치가 Temp/StagingArea/res/drawable-* 가 "공유"되어 있을 경우 "ImageName.png" 또는 "ImageName" 라고 기입
	///  - // 파일위치가 Temp/StagingArea/res/drawable-* 가 "공유"되어 있지 않은 경우 "Temp/StagingArea/res/drawable-ldpi/ImageName.jpg" 와 같이 기입한다.
	/// </param>
	/// <param name='sound'>
	/// 푸시 수신 시 알림 설정이 되어 있을 경우 플레이 음 설정.
	/// 예) "title_2"
	/// 파일이 없거나 해당파일을 찾지 못한 경우 시스템 기본값으로 설정됨.
	/// 
	/// 제한사항
	///  - 이 기능은 안드로이드의 Android 2.2 이상부터 지원 됨.
	///  - 사운드 파일의 길이는 대략 5초미만으로 해야 함.
	///  - 사운드 파일의 포맷은 mp3, ogg 이어야 함.
	/// </param>
	/// <param name='active'>
	/// 푸시 클릭 시 수행 할 액티비티 설정
	/// 예) "app" 이라고 기입할 경우 어플리케이션을 수행한다.
	/// 예) "browser|||http://www.google.com" 이라고 기입할 경우 웹 브라우저를 수행하고 URL을 호출한다.
	/// 예) "market|||패키지명|||마켓URL" 이라고 기입할 경우 마켓을 수행하고 패키지명에 해당하는 앱을 보여준다.
	/// </param>
	/// <param name='after'>
	/// Local Push가 발생할 시점.
	/// 단위 : 초(second)
	/// </param>
	/// <param name='buckettype'>
	/// 버킷에 등록할 로컬푸시의 동작시 action값을 받는 BroadcastReceiver Class 처리에 대한 방식을 설정한다.
	/// 
	/// 해당 값이 0 보다 클 경우 로컬푸시 등록번호 #type 값 으로 하는 버킷에 등록되며, 1부터 정수값만 허용한다. #버킷에 등록된 로컬푸시는 unRegisterAllLocalpush 호출 시 싹 다 삭제 된다.
	/// </param>
	/// <param name='bucketsize'>
	/// 버킷에 등록할 최대 Pushsize
	/// 
	/// (내부 등록 개체수가 초과 된 경우 제일 오래된 것 부터 삭제한다.)
	/// </param>
	public void registerLocalpush(int pushID, string title, string msg, string bigmsg, string ticker, string type, 
									string icon, string sound, string active, long after, string broadcastAction,
									int buckettype, int bucketsize)
	{
		pushPlugin.Call("registerLocalpush", pushID, title, msg, bigmsg, ticker, type, icon, sound, active, after, broadcastAction, 
							buckettype, bucketsize);
	}
	
	/// <summary>
	/// 로컬 푸쉬에 등록한다.
	/// 
	/// jsonPushData의 정보
	/// {
    /// 	 "pushID": 101,
    ///   	 "title": "타이틀",
    ///   	 "msg": "메시지!!!!!",
    ///   	 "bigmsg": "큰 메슷지!!!",
    ///   	 "ticker": "티커!",
    ///      "type": "bar,popup,sound,vib",
    ///      "icon": "icon_0",
    ///      "sound": "",
    ///      "active": "app",
    ///      "after": 300,
    ///      "BroadcastAction": "com.exam.example.broadcast.reciever",
    ///      "buckettype": 1,
    ///      "bucketsize": 2
	/// }
	/// 
	/// </summary>
	/// <param name='jsonPushData'>
	/// json String 스트링 포멧에 대한 상세정보는 Json 스트링 포멧 상세가이드 를 참고한다.
	/// </param>
	public void registerLocalpush(string jsonPushData)
	{
		pushPlugin.Call("registerLocalpush", jsonPushData);
	}
	
	/// <summary>
	/// Push 수신할 해당 PushID에 대한 Local Push를 해제한다.
	/// </summary>
	/// <param name='pushID'>
	/// 해제하고자 하는 Push ID 값
	/// </param>
	public void unRegisterLocalpush(int pushID)
	{
		pushPlugin.Call("unRegisterLocalpush", pushID);
	}
	
	/// <summary>
	/// 전체 Local Push를 등록한 정보를 모두 해제한다.
	/// </summary>
	public void unRegisterAllLocalpush()
	{
		pushPlugin.Call("unRegisterAllLocalpush");
	}
	
	/// <summary>
	/// Java(Native)에서 Unity의 호출을 가능하게 설정한다.
	/// 이를 통해 메시지 수신에 대한 노티가 가능해진다.
	/// </summary>
	/// <param name='pushCallback'>
	/// DRATADEXPushCallback 인터페이스를 상속받은 클래스
	/// </param>
	public void registerUnityCallbackHandler(DRATADEXPushCallback pushCallback)
	{
		// The callback object is kept on the C# side; Java is only given this GameObject's name,
		// so it presumably calls back into setOnReceivedGCMPush and setOnReceivedLocalPush by
		// name, and renaming the object afterwards would break that routing.
		this.pushCB = pushCallback;
		pushPlugin.Call("registerUnityCallbackHandler", this.gameObject.name);
	}
	
	/// <summary>
	/// Java(Native)에서 Unity에 대한 메시지 수신에 대한 노티 기능을 해제한다.
	/// </summary>
	public void unRegisterUnityCallbackHandler()
	{
		pushPlugin.Call("unRegisterUnityCallbackHandler");
	}
	
	/// <summary>
	/// 로컬푸시를 활성화 될 경우 ON(true) or OFF(false)될 지 설정한다.
	/// 단, 푸시에 대한 동작여부를 ON/OFF 해당 메소드로 동작하는 것이 아니며 단지 해당 푸시가 수신될 경우
	/// 로컬푸시를 실행할 지 여부를 설정한다.
	/// </summary>
	/// <param name='b'>
	/// 활성화 되지 않았을경우 OFF(false), 활성화 상태일 경우 ON(true)
	/// </param>
	public void setOperationLocalPushOnRunning(bool b)
	{
		pushPlugin.Call("setOperationLocalPushOnRunning", b);
	}
	
	/// <summary>
	/// GCM 푸시를 활성화 될 경우 ON(true) or OFF(false)될 지 설정한다.
	/// 단, 푸시에 대한 동작여부를 ON/OFF 해당 메소드로 동작하는 것이 아니며 단지 해당 푸시가 수신될 경우
	/// GCM 푸시를 실행할 지 여부를 설정한다.
	/// </summary>
	/// <param name='b'>
	/// 활성화 되지 않았을경우 OFF(false), 활성화 상태일 경우 ON(true)
	/// </param>
	public void setOperationGCMPushOnRunning(bool b)
	{
		pushPlugin.Call("setOperationGCMPushOnRunning", b);
	}
	
	/// <summary>
	/// Local 푸시 사용 여부를 반환한다.
	/// 
	/// 해당 플래그는 registerUnityCallbackHandler 등록한 경우만 설정이 된다.
	/// 미등록 된 상태라면 해당 함수는 별도의 의미가 없다. 
	/// </summary>
	/// <returns>
	/// 로컬푸시 사용여부 참 거짓 (true or false)
	/// </returns>
	public bool getOperationLocalPushOnRunning()
	{
		return pushPlugin.Call<bool>("getOperationLocalPushOnRunning");
	}
	
	/// <summary>
	/// GCM 푸시 사용 여부를 반환한다.
	/// 
	/// 해당 플래그는 registerUnityCallbackHandler 등록한 경우만 설정이 된다.
	/// 미등록 된 상태라면 해당 함수는 별도의 의미가 없다. 
	/// </summary>
	/// <returns>
	/// GCM푸시 사용여부 참 거짓 (true or false)
	/// </returns>
	public bool getOperationGCMPushOnRunning()
	{
		return pushPlugin.Call<bool>("getOperationGCMPushOnRunning");
	}
	
	/// <summary>
	/// Native Debugging Log Setting function
	/// </summary>
	/// <param name='b'>
	/// Debug mode = true
	/// Release mode = false
	/// </param>
	public void setLogged(bool b)
	{
		pushPlugin.Call("setLogged", b);
	}
	
	/// <summary>
	/// 새로운 AppID를 지정하여 해당 AppID로 설정한다.
	/// </summary>
	/// <param name='_appid'>
	/// 새로운 AppID
	/// </param>
	public void setAppIdForIdentity(string _appid)
	{
		pushPlugin.Call("setAppIdForIdentity", _appid);
	}
	
	/// <summary>
	/// destroy 함수를 호출하여 객체를 삭제한다.
	/// </summary>
	public void destroy()
	{
		pushPlugin.Call("destroy");
	}
	
	/// <summary>
	/// GCM Push에 대한 대한 OnRecievedGCMPush 호출 할 경우 처리에 대한 Native => Unity(Script) call back 호출함수
	/// </summary>
	/// <param name='pushGCMCallbackMsg'>
	/// GCM Push Msg에 내포된 ID 값을 호출한다. (Int형)
	/// </param>
	public void setOnReceivedGCMPush(string pushGCMCallbackMsg)
	{
		// The native message is "id<TAB>remains"; for example "1\t0" gives id 1 and remains 0. A
		// missing field throws IndexOutOfRangeException and a non-number throws FormatException.
		string[] splitCbMsg = pushGCMCallbackMsg.Split('\t');
		int id = int.Parse(splitCbMsg[0]);
		int remains = int.Parse(splitCbMsg[1]);
		
		// pushCB is null until registerUnityCallbackHandler has run, so a message arriving before
		// that throws here.
		pushCB.onReceivedGCMPush(id, remains);
	}
	
	/// <summary>
	/// Local Push에 대한 대한 OnRecievedLocalPush 호출 할 경우 처리에 대한 Native => Unity(Script) call back 호출함수
	/// </summary>
	/// <param name='pushLocalCallbackMsg'>
	/// Local Push Msg에 내포된 ID 값을 호출한다. (Int형)
	/// </param>
	public void setOnReceivedLocalPush(string pushLocalCallbackMsg)
	{
		// Same tab-separated "id<TAB>remains" format as the GCM handler, and it also requires
		// pushCB to be registered.
		string[] splitCbMsg = pushLocalCallbackMsg.Split('\t');
		int id = int.Parse(splitCbMsg[0]);
		int remains = int.Parse(splitCbMsg[1]);
		
		pushCB.onReceivedLocalPush(id, remains);
	}
	
	/// <summary>
	/// 단말기 별로 가지고 있는 GCM 등록 id 값을 반환한다.
	/// 클라우드 푸시 서비스 업체로부터 얻을 수 있는 고유한 단말기 Id 정보를 의미한다.
	/// </summary>
	/// <returns>
	/// GCM 등록 id
	/// </returns>
	public string getRegistrationId()
	{
		return pushPlugin.Call<string>("getRegistrationId");
	}
	
	/// <summary>
	/// 로컬푸시를 활성화 될 경우 ON(true) or OFF(false)될 지 설정한다.
	/// 단, 푸시에 대한 동작여부를 ON/OFF 해당 메소드로 동작하는 것이 아니며 단지 해당 푸시가 수신될 경우
	/// 로컬, GCM 푸시를 실행할 지 여부를 설정한다.
	/// </summary>
	/// <param name='b'>
	/// 활성화 되지 않았을경우 OFF(false), 활성화 상태일 경우 ON(true)
	/// </param>
	public void setOperationOnRunning(bool b) {
		pushPlugin.Call("setOperationOnRunning", b);
	}
	#endregion
}
