/*
 * Shows a floating text label that faces the camera and can track an object. It grows when it
 * appears, shrinks just before its end and is destroyed after lifeTime seconds. Init must run
 * before Start, because Start builds the text mesh from the stored values.
 */
using UnityEngine;

public class TextAnimation : MonoBehaviour
{
	private EasyFontTextMesh displayTextMesh;

	private string text;
	private Camera guiCamera;
	private float createTime;

	private float lifeTime;
	private float screenRatio = 1.0f;

	private Font font;
	private Transform followObject;

	public void Init(string text, float lifeTime, Transform followObject, float screenRatio, Font font)
	{
		this.text = text;
		this.lifeTime = lifeTime;
		this.followObject = followObject;
		this.screenRatio = screenRatio;
		this.font = font;
	}
	
	void Start()
	{
		guiCamera = Camera.main;
		// The x axis is negated and the whole scale divided by screenRatio; Update then points
		// forward opposite the camera's forward.
		transform.localScale = new Vector3(-1, 1, 1) * 0.01f/screenRatio;
		displayTextMesh = gameObject.AddComponent<EasyFontTextMesh>();
		displayTextMesh.Text = text;
		
		
		//替换字体
		displayTextMesh.FontSize = 32;
		displayTextMesh.Size = 0.4f;
		displayTextMesh.FontType = font;
		
		//把原来Text的贴图处理成向两底边平分两个颜色
		displayTextMesh.Textanchor = EasyFontTextMesh.TEXT_ANCHOR.MiddleCenter;
		displayTextMesh.Textalignment = EasyFontTextMesh.TEXT_ALIGNMENT.center;
		displayTextMesh.FontColorTop = Color.yellow;
		displayTextMesh.FontColorBottom = Color.red;
		
		//Outline为界外线
		displayTextMesh.EnableOutline = true;
		displayTextMesh.EnableShadow = true;
		
		displayTextMesh.ShadowColor = Color.yellow;
		displayTextMesh.ShadowDistance = new Vector3(0.3f, -1f, 0);
		displayTextMesh.OutLineWidth = 0.5f;
		displayTextMesh.OutlineColor = Color.black;
		createTime = Time.time;
		
		//---,增加Destroy
		Destroy(gameObject, lifeTime);
	}
	
	void Update()
	{
		if(displayTextMesh != null && guiCamera != null)
			transform.forward = guiCamera.transform.forward * -1;
		if (followObject != null)
		{
			transform.position = followObject.position + 0.5f*Vector3.up;	
		}
		
		float time = Time.time - createTime;
		if(time < 0.1f)
		{
			// At screenRatio 1 this grows from (int)28.4 = 28 to about 38 over the first 0.1 s.
			// The branch below falls from 40 toward 30 in the last 0.1 s, and in between the last
			// value stays.
			displayTextMesh.Size = (int)(7.10f * 16 * (0.25f+time) * screenRatio);
		}
		else if((lifeTime - time) <0.1f)
		{ 
			displayTextMesh.Size = (int)(40f * (lifeTime - time + 0.3f) * 2.5f * screenRatio);
		}
	}
}
