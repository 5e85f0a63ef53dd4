/*
 * Holds fixed server paths, the virtual screen size and colours, plus static switches; the
 * DEVELOPMENT flag chooses both the server host and the brand line.
 */
using UnityEngine;

public class Constants {
	public const int CENTER_PORT = 7000;	
	public const string GAME_URL = "/center/game/";
	public const string CENTER_URI = "/center/Comm";
	public const string DEVICE_URI = "/center/device.jsp";
	public const string ALIPAY_URI = "/center/servlet/Trade";
	public const string RESOURCES_URI = "/res/";
	public const string IAP_URI = "/center/appstoreVerifyReceipt.jsp";
	public const string ENEMY_URI = "/enemyList.jsp?cmd=query";
	public const string MAPUSERS_URI = "/usersOnMap.jsp?cmd=query";
	
	/// <summary>
	/// Virtual screen size in GUI units; Loader scales the GUI matrix by the real screen width
	/// divided by SCREEN_WIDTH.
	/// </summary>
	public const int SCREEN_WIDTH = 800;
	public const int SCREEN_HEIGHT = 480;
	public const int GUIDE_LEVEL = 10;
	public const float SCENE_DEPTH = 8.0f;
	
	public static bool DEVELOPMENT = false;
	public static string COMPANY = "PRIRONIA CO.,LTD.";
	public static bool OFFICIAL = true;
	
	public static string CENTER_HOST {
		get {
			if (DEVELOPMENT) {
				return "192.168.13.20";
			} else {
				return "prironia.example";				
			}
		}
	}
	
	public static string[] UPDATE_URI = {
		"/yxhx2.apk",
		"http://www.game.example/",
		"/yxhx2.zip"
	};
	
	public static string[] CENTER_KEYS = {
		"renwu",
		"wupin"
	};
	
	public static string[] SERVER_KEYS = {
		"server",
		"const",
		"new",
		"static",
		"1021"
	};
	
	public static bool ENCRYPT_ENABLED = false;
	
	/// <summary>
	/// Outside development the brand comes from the message table, so Message.Init must have run
	/// first, or Message.Get returns the key followed by "???".
	/// </summary>
	public static string BRAND {
		get {			
			if (DEVELOPMENT) {
				return "Development ©2016 " + COMPANY;
			}
			else {
				return Message.Get("Constants.15");
			}
		}
	}
	
	public static Color32 COLOR_PURPLE = new Color32(0x80, 0x00, 0x80, 0xff);
	public static Color32 COLOR_ORANGE = new Color32(0xff, 0xa5, 0x00, 0xff);
	public static Color32 COLOR_LIME = new Color32(0x00, 0xff, 0x00, 0xff);
	public static Color32 COLOR_GREEN = new Color32(0x00, 0x40, 0x00, 0xff);
}
