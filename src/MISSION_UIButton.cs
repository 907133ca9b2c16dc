/*
 * A GUI button that pairs its touch area with a sprite object and an optional text label.
 * createBtn builds the GameObject and attaches both parts. Start hooks two handlers to the
 * inherited onTouching and onDefault events. Those handlers play the configured animation, or
 * reset the sprite when none is set, and recolor the label. Most text setters return early when no
 * label is attached.
 */
using UnityEngine;

public class MISSION_UIButton : CGUIButton
{
    //--- インスタンス
    private CBaseObject btn;

    private UnityEngine.Vector3 btnSpritePos;    /** ボタンスプライトの座標       */
    private string defAnm;
    private string touchAnm;

    private Color32 defCol = Color.white;
    private Color32 defColSub = Color.black;
    private Color32 touchCol = Color.white;
    private Color32 touchColSub = Color.black;

    private CTextObject text;
    private UnityEngine.Vector3 btnTextPos;
    private int fontSize;

    // ボタン生成
    public static new MISSION_UIButton createBtn(string btnname, int x, int y, int w, int h, clickEventCallback func, GUISkin skn)
    {
        // Without textFlg the button has no label, so text calls are ignored until setTextObject
        // supplies one.
        return createBtn(btnname, x, y, w, h, func, skn, false);
    }


    public static MISSION_UIButton createBtn(string btnname, int x, int y, int w, int h, clickEventCallback func, GUISkin skn, bool textFlg)
    {
        // ゲームオブジェクト生成
        GameObject btnObj = new GameObject(btnname);
        MISSION_UIButton btn = btnObj.AddComponent<MISSION_UIButton>();

        btn.setPos(x, y);
        btn.setSize(w, h);
        btn.setSkin(skn);
        btn.setCallbackOnRelease(func);
        
        // An empty name means no animation, and the handlers then call playReset instead of
        // playAnime.
        btn.defAnm = string.Empty;
        btn.touchAnm = string.Empty;

        // The sprite component lives on the button's own GameObject, so positioning the button
        // also moves the sprite.
        btn.btn = btn.gameObject.AddComponent<CBaseObject>();

        if (textFlg)
        {
            // The label is a separate object named after the button plus "_Text", drawn on the UI
            // layer at priority 1.
            btn.text = CTextObject.createText(btnname + "_Text");
            btn.text.setLayerAndPriority("UI", 1.0f);
            btn.text.setFontStyle(CTextObject.STYLE.OUTLINE);
            btn.text.setAnchor(TextAnchor.MiddleCenter);
        }
        else
        {
            btn.text = null;
        }

        return btn;
    }
    void Start(){
        btnSpritePos = Vector3.zero;

        onTouching  += funcTouchingAnime;
        onDefault   += funcDefaultAnime;
    }

	public void setAnimationPos(float x, float y, float z)
    {
        btnSpritePos.x = x;
        btnSpritePos.y = y;
        btnSpritePos.z = z;
        
        gameObject.transform.position = btnSpritePos;
    }

    //レイヤーの設定
    public void setLayer(string ly)
    {
        
        gameObject.layer = LayerMask.NameToLayer(ly);
    }

    //アニメの設定
    public void setTouchingAnime(string anm)
    {
        touchAnm = anm;
    }
    
    //アニメの設定
    public void setDefaultAnime(string anm)
    {
        defAnm = anm;
    }


    //ボタンテキストオブジェクトの設定
    public void setTextObject(CTextObject tx)
    {
        // Runs the default handler first, which resets the sprite animation and recolors whatever
        // label is attached before the swap.
        setDefaultStyle();

        // The new label's current world position is read and reapplied through setTextPos, which
        // also puts it on the UI layer.
        UnityEngine.Vector3 pos = tx.gameObject.transform.position;

        text = null;
        text = tx;

        setTextPos(pos.x,pos.y,pos.z);

        text.setFontStyle(CTextObject.STYLE.OUTLINE);
        text.setAnchor(TextAnchor.MiddleCenter);
    }

    //文字列の差し替え
    public void setTextString(string str)
    {
        if (text == null)
        {
            return;
        }
        text.setText(str);
    }
    //アルファ値の設定
    public void setTestAlpha(float a)
    {
        if (text == null)
        {
            return;
        }
        text.setAlpha(a);
    }
    public void setTestAlpha(float from, float to, int frm)
    {
        if (text == null)
        {
            return;
        }

        text.setAlphaAnimation(from, to, frm);
    }


    //テキストの位置調整
    public void setTextPos(float x, float y, float z)
    {
        if (text == null)
        {
            return;
        }

        btnTextPos.x = x;
        btnTextPos.y = y;
        btnTextPos.z = z;

        text.setPosition(x, y);
        // z is not used as depth here; it becomes the label's draw priority on the UI layer.
        text.setLayerAndPriority("UI", z);
    }

    //フォントサイズの調整
    public void setTextFontSize(int size)
    {
        if (text == null)
        {
            return;
        }

        text.setFontSize(size);
    }

    public void setTextColorDefault(Color32 main, Color32 sub)
    {
        if (text == null)
        {
            return;
        }
        defCol = main;
        defColSub = sub;
        // The new default colors show at once only while the button is in its default state;
        // otherwise funcDefaultAnime applies them on the next return to default.
        if (getBtnState() == BTNSTATE.DEFAULT)
        {
            text.setColor(defCol);
            text.setColorSub(defColSub);
        }
    }

    public void setTextColorTouch(Color32 main, Color32 sub)
    {
        if (text == null)
        {
            return;
        }
        touchCol = main;
        // Touch colors are only stored here; funcTouchingAnime applies them when touching begins.
        touchColSub = sub;
    }

    //アクティブフラグの調整
    public void setTextActiveFlg(bool flg)
    {
        text.gameObject.SetActive(flg);
    }

    //デフォルトのボタンスタイルを設定
    public void setDefaultStyle()
    {
        funcDefaultAnime();
    }
    
    //アニメ設定
    private void funcTouchingAnime()
    {
        if (touchAnm != string.Empty)
        {
            btn.playAnime(touchAnm, 0, true);
        }
        else
        {
			btn.playReset();
        }
			if (text != null)
			{
				text.setColor(touchCol);
				text.setColorSub(touchColSub);
			}
    }

    //アニメ設定
    private void funcDefaultAnime()
    {
        if (defAnm != string.Empty)
        {
            btn.playAnime(defAnm, 0, true);
        }
        else
        {
			btn.playReset();
        }
	
        if (text != null) {
            text.setColor(defCol);
            text.setColorSub(defColSub);
        }
    }
    public void playAnime(string anm)
    {
        if(btn == null){
            return;
        }
        // Plays a one-off animation on the sprite outside the touch handlers; the next touching or
        // default change replaces it.
        btn.playAnime(anm, 1, true);
    }
    public void resetBtnAnm()
    {
        if (btn == null)
        {
            return;
        }
        btn.playReset();
    }
}
