/*
 * Gives a GUIText a second copy, on a new sibling object named sub, that uses a shared material
 * loaded once and is offset by 0.002 on each axis. Every display setting is copied only in Awake,
 * so later changes to the main text are not mirrored.
 */
using UnityEngine;

public class SubText : MonoBehaviour
{
	[HideInInspector]
	public GUIText text_main;
	[HideInInspector]
	public GUIText text_sub;
	public static Material sub_material;

	private void Awake ()
	{
		if (SubText.sub_material == null) {
			SubText.sub_material = Resources.Load<Material> ("mat_magistral_black");
		}
		this.text_main = GetComponent<GUIText> ();
		GameObject subObject = new GameObject ("sub");
		// Without a parent the copy goes to the scene root, where localPosition equals world
		// position.
		if (transform.parent != null) {
			subObject.transform.parent = transform.parent;
		}
		subObject.transform.localPosition = transform.localPosition;
		subObject.transform.localScale = transform.localScale;
		this.text_sub = subObject.AddComponent<GUIText> ();
		this.text_sub.text = this.text_main.text;
		this.text_sub.anchor = this.text_main.anchor;
		this.text_sub.alignment = this.text_main.alignment;
		this.text_sub.pixelOffset = this.text_main.pixelOffset;
		this.text_sub.lineSpacing = this.text_main.lineSpacing;
		this.text_sub.tabSize = this.text_main.tabSize;
		this.text_sub.font = this.text_main.font;
		this.text_sub.material = SubText.sub_material;
		this.text_sub.fontSize = this.text_main.fontSize;
		this.text_sub.fontStyle = this.text_main.fontStyle;
		this.text_sub.color = this.text_main.color;
		this.text_sub.transform.localPosition += new Vector3 (0.002f, -0.002f, -0.002f);
	}
}
