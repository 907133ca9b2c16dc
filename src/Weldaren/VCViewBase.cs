/*
 * Base class for full-screen views drawn on every pass with Unity's immediate-mode GUI. Sizes are
 * in design units; the inherited _view_scale and transformRect turn them into screen pixels, and
 * getAreaH and getRect hand out rows from the inherited layout cursor. render() runs one pass in a
 * fixed order: background, delivery of finished request states, scroll easing, a throttled data
 * refresh, the subclass's renderCore and renderCore2, and last the navigation bar and optional
 * search box in their own GUI windows. Subclasses override the virtual hooks. The draw helpers
 * each build a fresh GUIStyle from the shared skin and the textures in _resource.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Weldaren
{
    /// <summary>
    /// Instances reach the SDK, the manager and every texture only through _navigation. _navigation
    /// must therefore be assigned before render or any draw helper runs, because the accessor
    /// properties dereference it on each call.
    /// </summary>
    public class VCViewBase : Coordinate
    {
        // スタイル
        // プロフィール画像
        public const float _profile_image_size = 256.0f;

        // アイコン画像
        public const float _icon_image_size = 108.0f;

        // スタンプ画像
        public const float _stamp_image_size = 300.0f;

        // アイコン画像（マスク）
        public const float _icon_mask_size = 116.0f;

        // プロフィール画像（マスク）
        public const float _profile_image_mask_size = 264.0f;

        // マスク差分
        public const float _mask_offset = -2.0f;

        // ナビゲーションバー
        public const float _navigation_bar_height = 98.0f;
        /// <summary>
        /// Font sizes in these blocks are design sizes. Every helper multiplies them by _view_scale
        /// and truncates to int, so 40 at a scale of 0.75 gives a 30-pixel font, and fractional
        /// results round toward zero.
        /// </summary>
        public const float _navigation_font_size = 40.0f;
        /// <summary>
        /// Colors are instance fields rather than constants because C# does not allow a const
        /// Color. A subclass can reassign them per view, and the helpers read them at draw time.
        /// </summary>
        public Color _navigation_bar_font_color = new Color(0.00f, 0.00f, 0.00f, 1.00f);
        public Color _navigation_button_font_color = new Color(1.00f, 1.00f, 1.00f, 1.00f);

        /// <summary>
        /// Icon slot geometry for the bar: left icons start at (26, 26), sized 52x48, and advance
        /// 78 units each (_navigation_button_width2). Right icons step left from the layout's right
        /// edge by the same 78.
        /// </summary>
        public const float _navigation_button_x = 26.0f;
        public const float _navigation_button_y = 26.0f;
        /// <summary>
        /// The 48 in _navigation_button_height is also reused as a generic inset: menu button left
        /// padding, search box end-cap width, and the amount by which separators are shortened.
        /// </summary>
        public const float _navigation_button_width = 52.0f;
        public const float _navigation_button_height = 48.0f;
        public const float _navigation_button_font_size = 28.0f;

        /// <summary>
        /// The text buttons use a second geometry. renderNavigationBarCore switches r2 to y 20 and
        /// 78x58 before drawing them, and each text button steps left by _menu_margin (104) instead
        /// of 78.
        /// </summary>
        public const float _navigation_button_y2 = 20.0f;
        public const float _navigation_button_width2 = 78.0f;
        public const float _navigation_button_height2 = 58.0f;

        // ヒント
        public const float _hint_height = 50.0f;
        public const float _hint_font_size = 22.0f;
        public Color _hint_font_color = new Color(0.25f, 0.25f, 0.25f, 1.00f);

        // 検索ボックス
        public const float _search_box_height = 96.0f;

        // 入力パネル
        public const float _input_panel_height = 112.0f;

        // セクションタイトル
        public const float _section_title_height = 42.0f;
        /// <summary>
        /// Section title text is shifted 50 units right so it clears the icon that
        /// drawSectionTitleEx draws 48 units wide at the row's left edge.
        /// </summary>
        public const float _section_title_left_margin = 50.0f;
        public const float _section_title_font_size = 26.0f;
        public Color _section_title_font_color = new Color(0.50f, 0.50f, 0.50f, 1.00f);

        // セクション区切線高さ
        public const float _section_separator_height = 20.0f;

        // 影の厚さ
        public const float _shadow_texture_size = 16.0f;

        // 区切線
        public const float _bg_line_width = 8.0f;

        // メインメニューバー幅
        public const float _main_bg_r_width = 112.0f;

        // 左メニューバー幅
        public const float _left_menu_bg_r_width = 222.0f;

        // マージン
        public const float _menu_margin = 104.0f;

        // 左メニュープロフィール表示
        public const float _menu_profile_height = 160.0f;
        public const float _menu_profile_nickname_font_size = 32.0f;
        public const float _menu_profile_status_font_size = 24.0f;
        public Color _menu_profile_font_color = new Color(0.00f, 0.00f, 0.00f, 1.00f);

        // 左メニューボタン
        public const float _menu_button_height = 112.0f;
        public const float _menu_button_font_size = 32.0f;
        public const float _menu_button_font_size_2 = 24.0f;
        public Color _menu_button_font_color = new Color(0.00f, 0.00f, 0.00f, 1.00f);
        public Color _menu_button_font_color_2 = new Color(0.50f, 0.50f, 0.50f, 1.00f);

        /// <summary>
        /// These are also used as generic offsets. _menu_icon_offset_x (24) insets separators and
        /// the next-arrow from the right. _menu_icon_height (36) is the width of the chat icon
        /// placed beside the title.
        /// </summary>
        public const float _menu_icon_width = 42.0f;
        public const float _menu_icon_height = 36.0f;
        public const float _menu_icon_offset_x = 24.0f;
        public const float _menu_icon_offset_y = 38.0f;

        // プロフィール画像位置
        public const float _profile_image_x = 20.0f;
        public const float _profile_image_y = 30.0f;

        // ニックネームフィールド位置
        public const float _profile_nickname_x = 300.0f;
        public const float _profile_nickname_y = 40.0f;
        public const float _profile_nickname_width = 400.0f;
        public const float _profile_nickname_height = 66.0f;
        public const float _profile_nickname_font_size = 40.0f;

        // リスト要素
        public const float _item_height = 142.0f;

        // 名前
        public const float _item_name_font_size = 32.0f;
        public const float _item_name_height = 50.0f;
        public Color _item_name_font_color = new Color(0.00f, 0.00f, 0.00f, 1.00f);

        // ひとこと
        public const float _item_comment_font_size = 24.0f;
        public const float _item_comment_height = 70.0f;
        public Color _item_comment_font_color = new Color(0.00f, 0.00f, 0.00f, 1.00f);

        // オンライン状態
        public const float _item_online_font_size = 24.0f;
        public Color _item_online_font_color = new Color(0.75f, 0.75f, 0.75f, 1.00f);
        public Color _item_online_font_color_a = new Color(0.00f, 0.50f, 0.00f, 1.00f);

        // システムチャット
        public const float _chat_system_font_size = 26.0f;
        public Color _chat_system_font_color = new Color(0.25f, 0.25f, 0.25f, 1.00f);

        // メンバー表示
        public Color _chat_name_font_color = new Color(0.00f, 0.00f, 0.00f, 1.00f);
        public Color _item_num_menber_font_color = new Color(1.00f, 1.00f, 1.00f, 1.00f);

		// 日付表示
		public Color _chat_date_label_color = new Color(0.00f, 0.00f, 0.00f, 1.00f);

        // 日付・時刻表示
        public Color _chat_datetime_color = new Color(0.50f, 0.50f, 0.50f, 1.00f);
        public const float _chat_datetime_font_size = 22.0f;

        // 通知ワールド・名前表示
        public Color _notification_name_font_color = new Color(0.00f, 0.00f, 0.00f, 1.00f);
        public const float _notification_name_font_size = 32.0f;
        public const float _notification_name_height = 50.0f;

        // 通知日付表示
        public const float _notification_date_font_size = 24.0f;
        public Color _notification_date_font_color = new Color(0.75f, 0.75f, 0.75f, 1.00f);
        public const float _notification_date_height = 30.0f;

        // 通知ワールド・説明文
        public const float _notification_text_font_size = 32.0f;
        public Color _notification_text_font_color = new Color(0.25f, 0.25f, 0.25f, 1.00f);

        // メッセージ表示
        public const float _message_font_size = 36.0f;
        public Color _message_font_color = new Color(0.25f, 0.25f, 0.25f, 1.00f);

        // 青色丸ボタン
        public const float _round_button_font_size = 36.0f;
        public Color _round_button_font_color = new Color(0.11764706f, 0.31372549f, 0.63529414f, 1.00f);

        // テキストエリアカーソル色
        public Color _text_area_cursor_color = new Color(0.30f, 0.30f, 0.30f, 1.00f);

        // ラベル
        public const float _label_font_size = 36.0f;

        // テキストエリア
        public const float _text_area_font_size = 36.0f;
        public Color _text_area_font_color = new Color(0.30f, 0.30f, 0.30f, 1.00f);

        // テキストボックス
        public const float _text_box_font_size = 36.0f;
        public Color _text_box_font_color = new Color(0.30f, 0.30f, 0.30f, 1.00f);

        // チャットバブル文字色 & コメント欄
        public Color _timeline_nickname_color = new Color(0.30f, 0.30f, 0.30f, 1.00f);

        // ボタン
        public const float _button_height = 80.0f;
        public const float _button_font_size = 36.0f;
        public Color _button_font_color = new Color(0.30f, 0.30f, 0.30f, 1.00f);
        public Color _button_on_font_color = new Color(1.00f, 1.00f, 1.00f, 1.00f);

        // 選択グリッドボタン
        public const float _selection_grid_font_size = 32.0f;
        public Color _selection_grid_font_color = new Color(0.11764706f, 0.31372549f, 0.63529414f, 1.00f);
        public Color _selection_grid_on_font_color = new Color(1.00f, 1.00f, 1.00f, 1.00f);

        /// <summary>
        /// One-shot flag. When it is true, the next drawItemSeparator call draws nothing and clears
        /// the flag, so a list that calls setStartItemSeparator first gets lines only between items
        /// and none above the first.
        /// </summary>
        public bool _item_separator_start = false;

        /// <summary>
        /// Layout y positions where scrollable content began and ended in the last render pass.
        /// render resets the start to 0 and records the end after renderCore. Their difference is
        /// the content height used by setScrollParam and setScrollToBottom.
        /// </summary>
        float _start_scroll_position = 0.0f;
        float _end_scroll_position = 0.0f;

        /// <summary>
        /// Height at the bottom of the screen that scrolling does not count as visible. The scroll
        /// limit is the content height minus (_layout_height minus this value).
        /// </summary>
        public float _bottom_area_height = 0.0f;

        /// <summary>
        /// ビューがGUIを消去するか
        /// ビューが重なっていないときは true
        /// </summary>
        public bool _gui = true;

        /// <summary>
        /// ナビゲーションバーを装着するか
        /// </summary>
        public bool _navigation_bar = true;

        /// <summary>
        /// ナビゲーションバーのタイトル（デフォルト）
        /// </summary>
        public string _title = string.Empty;

        /// <summary>
        /// 画面内検索を装着するか
        /// </summary>
        public bool _inner_search = false;

        // 画面内検索の文字列
        public string _inner_search_name = string.Empty;

        /// <summary>
        /// ナビゲーション
        /// </summary>
        public Navigation _navigation;

        /// <summary>
        /// ビューの種類
        /// </summary>
        public WeldarenViewType _view_type;

        /// <summary>
        /// 左メニューボタン
        /// </summary>
        public bool _left_menu_button = false;

        /// <summary>
        /// メインメニューボタン
        /// </summary>
        public bool _right_menu_button = false;

        /// <summary>
        /// チャットメニューボタン
        /// </summary>
        public bool _right_menu2_button = false;

        /// <summary>
        /// バックボタン
        /// </summary>
        public bool _back_button = false;

        /// <summary>
        /// キャンセルボタン
        /// </summary>
        public bool _cancel_button = false;

        /// <summary>
        /// チャット参加
        /// </summary>
        public bool _chat_button = false;

        /// <summary>
        /// 完了
        /// </summary>
        public bool _post_button = false;

        /// <summary>
        /// 編集
        /// </summary>
        public bool _edit_button = false;

        /// <summary>
        /// 加える
        /// </summary>
        public bool _add_button = false;

        /// <summary>
        /// 退出
        /// </summary>
        public bool _exit_button = false;

        /// <summary>
        /// 更新データを更新する間隔
        /// </summary>
        public int _update_data_counter = 0;

        /// <summary>
        /// ビューが表示状態になっているか
        /// </summary>
        public bool _did_appear = false;

        /// <summary>
        /// 編集モードか
        /// </summary>
        public bool _edit_mode = false;

        /// <summary>
        /// タイトル横の個人チャットアイコン
        /// </summary>
        public bool _chat_icon_p = false;

        /// <summary>
        /// タイトル横のグループチャットアイコン
        /// </summary>
        public bool _chat_icon_g = false;

        /// <summary>
        /// Shared by every view instance, with one entry per WeldarenViewType. A later register
        /// call for the same type replaces the earlier instance, and this class never removes
        /// entries.
        /// </summary>
        public static Dictionary<WeldarenViewType, VCViewBase> _view_dic = new Dictionary<WeldarenViewType, VCViewBase>();

        /// <summary>
        /// Stores the type on the instance and publishes this object in the shared registry. The
        /// same type value also seeds the GUI.Window ids used by renderNavigationBar and
        /// renderInnerSearch.
        /// </summary>
        public void register(WeldarenViewType view_type)
        {
            _view_type = view_type;
            _view_dic[view_type] = this;
        }

        /// <summary>
        /// These accessors walk _navigation on every call and cache nothing, so they always follow
        /// whatever SDK object _navigation holds at that moment.
        /// </summary>
        public WeldarenSdk _weldaren
        {
            get
            {
                return _navigation._weldaren;
            }
        }

        public WeldarenManager _weldarenManager
        {
            get
            {
                return _navigation._weldaren._weldarenManager;
            }
        }

        public WeldarenResource _resource
        {
            get
            {
                return _navigation._weldaren._resource;
            }
        }

        protected void drawNavigationBar(Rect position)
        {
            // Three-slice bar: 16-unit end caps and a stretched middle running from x+15 to
            // x+w-15, so the middle overlaps each cap by one unit. For x 0 and w 640, the caps
            // cover 0..16 and 624..640 and the middle covers 15..625.
            float x = position.x, y = position.y, w = position.width, h = position.height;
            Rect r = new Rect(x, y, VCViewBase._shadow_texture_size, h);
            drawImage(r, _resource._texture_navigation_bar_l);

            r = new Rect(w - VCViewBase._shadow_texture_size, y, VCViewBase._shadow_texture_size, h);
            drawImage(r, _resource._texture_navigation_bar_r);

            r = new Rect(x + 15.0f, y, w - 30.0f, h);
            drawImage(r, _resource._texture_navigation_bar_m);
        }

        /// <summary>
        /// Draws a centered title. The style is copied from the skin label, so the changes do not
        /// leak into GUI.skin, and the null background leaves the bar texture underneath visible.
        /// </summary>
        protected void drawNavigationTitle(Rect position, string text)
        {
            GUIStyle style = new GUIStyle(GUI.skin.label);
            style.alignment = TextAnchor.MiddleCenter;
            style.fontStyle = FontStyle.Normal;
            style.fontSize = (int)(VCViewBase._navigation_font_size * _view_scale);

            GUIStyleState styleState = new GUIStyleState();
            styleState.textColor = _navigation_bar_font_color;
            styleState.background = null;

            style.normal = styleState;

            Rect r = transformRect(position);
            GUI.Label(r, text, style);
        }
    
        /// <summary>
        /// Same as drawNavigationTitle but anchored upper-left. renderNavigationBarCore picks it
        /// when the measured title is taller than 60 units, so longer text starts at the top of the
        /// area.
        /// </summary>
        protected void drawNavigationTitle2(Rect position, string text)
        {
            GUIStyle style = new GUIStyle(GUI.skin.label);
            style.alignment = TextAnchor.UpperLeft;
            style.fontStyle = FontStyle.Normal;
            style.fontSize = (int)(VCViewBase._navigation_font_size * _view_scale);

            GUIStyleState styleState = new GUIStyleState();
            styleState.textColor = _navigation_bar_font_color;
            styleState.background = null;

            style.normal = styleState;

            Rect r = transformRect(position);
            GUI.Label(r, text, style);
        }
        
		/// <summary>
		/// Returns a size in design units. The height is the wrapped height at the given width; the
		/// width is the single-line width, capped at the given width. Example at scale 0.5 with
		/// width 400: measuring happens at 200 pixels. If the unwrapped text is 150 pixels wide,
		/// the result width is 300, and a 40-pixel wrapped height becomes 80. Text wider than the
		/// area keeps the full 400.
		/// </summary>
		protected Vector2 calcNavigationTitle(float width, string text)
        {
            GUIStyle style = new GUIStyle(GUI.skin.label);
            style.wordWrap = true;
            style.alignment = TextAnchor.MiddleCenter;
            style.fontSize = (int)(VCViewBase._navigation_font_size * _view_scale);
            width *= _view_scale;

            GUIContent content = new GUIContent(text);
            float h = style.CalcHeight(content, width);

            style.wordWrap = false;
            Vector2 size = style.CalcSize(content);

            if (size.x < width)
            {
            	width = size.x;
            }
            size.x = width / _view_scale;
            size.y = h / _view_scale;

            return size;
        }

        /// <summary>
        /// Each string becomes its own centered 50-unit row on the hint background, taken from the
        /// layout one getAreaH call at a time. An empty array draws nothing and consumes no height.
        /// </summary>
        protected void drawContentHint(string[] string_array)
        {
            GUIStyle style = new GUIStyle(GUI.skin.label);
            style.alignment = TextAnchor.MiddleCenter;
            style.fontSize = (int)(VCViewBase._hint_font_size * _view_scale);

            GUIStyleState styleState = new GUIStyleState();
            styleState.background = _resource._texture_hint_bg;
            styleState.textColor = _hint_font_color;

            style.normal = styleState;

            int count = string_array.Length;
            for (int i = 0; i < count; i++)
            {
                Rect r = getAreaH(50.0f);
                r = transformRect(r);
                GUI.Label(r, string_array[i], style);
            }
        }

        /// <summary>
        /// Fills a 42-unit row with the section texture and overlays a 48x42 icon at the row's
        /// origin through getRect. It then moves the text rect right by 50 and narrows it by 50, so
        /// the label starts after the icon.
        /// </summary>
        protected void drawSectionTitleEx(string text)
        {
            GUIStyle style = new GUIStyle(GUI.skin.label);
            style.alignment = TextAnchor.MiddleLeft;
            style.fontStyle = FontStyle.Normal;
            style.fontSize = (int)(VCViewBase._section_title_font_size * _view_scale);

            GUIStyleState styleState = new GUIStyleState();
            styleState.background = null;
            styleState.textColor = _section_title_font_color;

            style.normal = styleState;

            Rect r = getAreaH(_section_title_height);
            drawImage(r, _resource._texture_section_title);

            Rect m = getRect(0.0f, 0.0f, VCViewBase._navigation_button_height, _section_title_height);
            drawImage(m, _resource._texture_section_title_icon);

            r.x += _section_title_left_margin;
            r.width -= _section_title_left_margin;

            r = transformRect(r);
            GUI.Label(r, text, style);
        }

        /// <summary>
        /// Simpler variant: an 80-unit row on the general background with the text inset 20 on each
        /// side. It uses the menu button font size, not the section title size, but the section
        /// title color.
        /// </summary>
        protected void drawSectionTitle(string text)
        {
            GUIStyle style = new GUIStyle(GUI.skin.label);
            style.alignment = TextAnchor.MiddleLeft;
            style.fontStyle = FontStyle.Normal;
            style.fontSize = (int)(VCViewBase._menu_button_font_size * _view_scale);

            GUIStyleState styleState = new GUIStyleState();
            styleState.background = null;
            styleState.textColor = _section_title_font_color;

            style.normal = styleState;

            Rect r = getAreaH(VCViewBase._button_height);
            drawImage(r, _resource._texture_bg);

            r.x += 20.0f;
            r.width -= 40.0f;

            r = transformRect(r);
            GUI.Label(r, text, style);
        }

        /// <summary>
        /// Consumes 20 units of layout but draws the downward shadow only 16 units tall at the top
        /// of that row, which leaves a 4-unit gap below it.
        /// </summary>
        protected void drawSectionSeparator()
        {
            Rect r = getAreaH(_section_separator_height);
            r.height = VCViewBase._shadow_texture_size;
            drawImage(r, _resource._texture_shadow_down);
        }

 
        /// <summary>
        /// Every state has a null background and the text is empty, so nothing is drawn, but
        /// GUI.Button still reports clicks. Callers lay it over images and icons to make them
        /// tappable. It returns true only on the pass where a click completes.
        /// </summary>
        protected bool drawInvisibleButton(Rect position)
        {
            GUIStyle style = new GUIStyle(GUI.skin.button);
            
            GUIStyleState styleState = new GUIStyleState();
            styleState.background = null;

            style.normal = styleState;
            style.hover = styleState;
            style.focused = styleState;
            style.active = styleState;

            Rect r = transformRect(position);
            bool ret = GUI.Button(r, string.Empty, style);

            return ret;
        }

        /// <summary>
        /// Shows the same texture in all four states, so a press gives no visual change. The zero
        /// border makes the texture stretch over the whole rect instead of being nine-sliced by the
        /// skin's button border.
        /// </summary>
        protected bool drawImageButton(Rect position, Texture2D image)
        {
            GUIStyle style = new GUIStyle(GUI.skin.button);

            GUIStyleState styleState = new GUIStyleState();
            styleState.background = image;

            GUIStyleState styleState2 = new GUIStyleState();
            styleState2.background = image;
            style.normal = styleState2;

            style.hover = styleState;

            style.active = styleState2;

            style.focused = styleState;


            style.border = new RectOffset(0, 0, 0, 0); 


            Rect r = transformRect(position);
            bool ret = GUI.Button(r, string.Empty, style);

            return ret;
        }
        

        /// <summary>
        /// Like drawImageButton, but with a label. Zero padding lets the alignment place the text
        /// right up to the rect edges, and the caller's color is used in every state.
        /// </summary>
        protected bool drawTextImageButton(Rect position, Texture2D image, string text, float font_size, TextAnchor alignment, Color font_color)
        {
            GUIStyle style = new GUIStyle(GUI.skin.button);

            style.alignment = alignment;
            style.fontSize = (int)(font_size * _view_scale);

            GUIStyleState styleState = new GUIStyleState();
            styleState.background = image;
            styleState.textColor = font_color;

            GUIStyleState styleState2 = new GUIStyleState();
            styleState2.background = image;
            styleState2.textColor = font_color;

            style.normal = styleState2;


            style.hover = styleState;

            style.active = styleState2;

            style.focused = styleState;


            style.border = new RectOffset(0, 0, 0, 0); 
            style.padding = new RectOffset(0, 0, 0, 0); 

            Rect r = transformRect(position);
            bool ret = GUI.Button(r, text, style);

            return ret;
        }

        /// <summary>
        /// Text-only button with transparent backgrounds and no border or padding. The caller's
        /// font size is scaled and its color is used in every state.
        /// </summary>
        protected bool drawTextButton(Rect position, string text, float font_size, TextAnchor alignment, Color font_color)
        {
            GUIStyle style = new GUIStyle(GUI.skin.button);

            style.alignment = alignment;
            style.fontSize = (int)(font_size * _view_scale);

            GUIStyleState styleState = new GUIStyleState();
            styleState.textColor = font_color;
            styleState.background = null;

            GUIStyleState styleState2 = new GUIStyleState();
            styleState2.textColor = font_color;
            styleState2.background = null;
            style.normal = styleState2;

            style.hover = styleState;

            style.active = styleState2;

            style.focused = styleState;


            style.border = new RectOffset(0, 0, 0, 0); 
            style.padding = new RectOffset(0, 0, 0, 0); 


            Rect r = transformRect(position);
            bool ret = GUI.Button(r, text, style);

            return ret;
        }

        /// <summary>
        /// Draws only the blue three-slice background and returns nothing; callers place a label or
        /// hit area on top. Example for x 0 and w 200: left cap 0..16, right cap 184..200, and the
        /// middle stretched over 16..184.
        /// </summary>
        protected void drawImageButtonBlue(Rect position)
        {
            float x = position.x;
            float y = position.y;
            float w = position.width;
            float h = position.height;

            Rect r = new Rect(x, y, VCViewBase._shadow_texture_size, h);
            drawImage(r, _resource._texture_button_blue_l);

            r = new Rect(x + w - VCViewBase._shadow_texture_size, y, VCViewBase._shadow_texture_size, h);
            drawImage(r, _resource._texture_button_blue_r);

            r = new Rect(x + VCViewBase._shadow_texture_size, y, w - VCViewBase._shadow_texture_size * 2.0f, h);
            drawImage(r, _resource._texture_button_blue_m);
        }

        /// <summary>
        /// The left padding of (48 + 42) * scale leaves room for a 42-unit icon after the standard
        /// 48 inset, so at scale 1 the text starts 90 pixels in. The icon itself is not drawn here.
        /// Only the active state swaps to the highlighted background.
        /// </summary>
        protected bool drawIconMenuButton(Rect position, string text)
        {
            GUIStyle style = new GUIStyle(GUI.skin.button);
            style.alignment = TextAnchor.MiddleLeft;
            style.wordWrap = true;
            style.fontSize = (int)(VCViewBase._menu_button_font_size * _view_scale);

            float pad = (VCViewBase._navigation_button_height + VCViewBase._menu_icon_width) * _view_scale;

            style.padding = new RectOffset((int)pad, 0, 0, 0);
            
            GUIStyleState styleState = new GUIStyleState();
            GUIStyleState styleState2 = new GUIStyleState();
            
            styleState.background = _resource._texture_menu_button_bg;
            styleState.textColor = _menu_button_font_color;
            
            styleState2.background = _resource._texture_menu_button_bg_a;
            styleState2.textColor = _menu_button_font_color;
            
            style.normal = styleState;
            style.hover = styleState;
            style.focused = styleState;

            style.active = styleState2;
            
            Rect r = transformRect(position);
            bool ret = GUI.Button(r, text, style);

            return ret;
        }

        /// <summary>
        /// Same styling as drawIconMenuButton but with only the 48-unit left inset, for rows that
        /// have no icon.
        /// </summary>
        protected bool drawMenuButton(Rect position, string text)
        {
            GUIStyle style = new GUIStyle(GUI.skin.button);
            style.alignment = TextAnchor.MiddleLeft;
            style.wordWrap = true;
            style.fontSize = (int)(VCViewBase._menu_button_font_size * _view_scale);

            float pad = VCViewBase._navigation_button_height * _view_scale;
            
            style.padding = new RectOffset((int)pad, 0, 0, 0);

            GUIStyleState styleState = new GUIStyleState();
            GUIStyleState styleState2 = new GUIStyleState();
            
            styleState.background = _resource._texture_menu_button_bg;
            styleState.textColor = _menu_button_font_color;
            
            styleState2.background = _resource._texture_menu_button_bg_a;
            styleState2.textColor = _menu_button_font_color;
            
            style.normal = styleState;
            style.hover = styleState;
            style.focused = styleState;

            style.active = styleState2;
            
            Rect r = transformRect(position);
            bool ret = GUI.Button(r, text, style);

            return ret;
        }

        /// <summary>
        /// The right padding reserves the arrow texture's width plus 48, so wrapped text stops
        /// before the arrow. With a 24-pixel-wide arrow at scale 1, that is 72 pixels. The arrow is
        /// drawn after the button at its own pixel size, vertically centered in the row and 24
        /// units in from position.width.
        /// </summary>
        protected bool drawButtonN(Rect position, string text)
        {
            GUIStyle style = new GUIStyle(GUI.skin.button);
            style.alignment = TextAnchor.MiddleLeft;
            style.wordWrap = true;
            style.fontSize = (int)(VCViewBase._menu_button_font_size * _view_scale);

            float pad0 = VCViewBase._navigation_button_height * _view_scale;
            float pad1 = (_resource._texture_menu_button_mark_next.width + VCViewBase._navigation_button_height) * _view_scale;
            
            style.padding = new RectOffset((int)pad0, (int)pad1, 0, 0);
            
            GUIStyleState styleState = new GUIStyleState();
            GUIStyleState styleState2 = new GUIStyleState();
            
            styleState.background = _resource._texture_menu_button_bg;
            styleState.textColor = _menu_button_font_color;
            
            styleState2.background = _resource._texture_menu_button_bg_a;
            styleState2.textColor = _menu_button_font_color;
            
            style.normal = styleState;
            style.hover = styleState;
            style.focused = styleState;

            style.active = styleState2;
            
            Rect r = transformRect(position);
            bool ret = GUI.Button(r, text, style);
            
            Rect icon = new Rect();

            icon.width = _resource._texture_menu_button_mark_next.width;
            icon.height = _resource._texture_menu_button_mark_next.height;
            icon.x = position.width - icon.width - VCViewBase._menu_icon_offset_x;
            icon.y = position.y + (position.height - icon.height) * 0.5f;

            drawImage(icon, _resource._texture_menu_button_mark_next);
            
            return ret;
        }

        /// <summary>
        /// Adds a second, smaller gray string, right-aligned, to the left of the arrow. Its rect is
        /// the row narrowed by 24 + arrow width + 20, so text2 ends 20 units before the arrow.
        /// </summary>
        protected bool drawButtonN2(Rect position, string text1, string text2)
        {
            GUIStyle style = new GUIStyle(GUI.skin.button);
            style.alignment = TextAnchor.MiddleLeft;
            style.wordWrap = true;
            style.fontSize = (int)(VCViewBase._menu_button_font_size * _view_scale);

            float pad0 = VCViewBase._navigation_button_height * _view_scale;
            float pad1 = (_resource._texture_menu_button_mark_next.width + VCViewBase._navigation_button_height) * _view_scale;
            
            style.padding = new RectOffset((int)pad0, (int)pad1, 0, 0);
            
            GUIStyleState styleState = new GUIStyleState();
            GUIStyleState styleState2 = new GUIStyleState();
            
            styleState.background = _resource._texture_menu_button_bg;
            styleState.textColor = _menu_button_font_color;
            
            styleState2.background = _resource._texture_menu_button_bg_a;
            styleState2.textColor = _menu_button_font_color;
            
            style.normal = styleState;
            style.hover = styleState;
            style.focused = styleState;

            style.active = styleState2;
            
            Rect r = transformRect(position);
            bool ret = GUI.Button(r, text1, style);
            
            Rect r2 = new Rect(position);
            r2.width -= VCViewBase._menu_icon_offset_x + _resource._texture_menu_button_mark_next.width + 20.0f;
            drawLabel(r2, text2, VCViewBase._menu_button_font_size_2, TextAnchor.MiddleRight, _menu_button_font_color_2);

            Rect icon = new Rect();
            
            icon.width = _resource._texture_menu_button_mark_next.width;
            icon.height = _resource._texture_menu_button_mark_next.height;
            icon.x = position.width - icon.width - VCViewBase._menu_icon_offset_x;
            icon.y = position.y + (position.height - icon.height) * 0.5f;
            
            drawImage(icon, _resource._texture_menu_button_mark_next);
            
            return ret;
        }

        protected void drawMenuSeparator(float width)
        {
            // Draws a 2-unit line. First the menu background is drawn across the full width, so
            // the gap matches the menu rows. Then the separator is drawn from x+24 with the width
            // reduced by 48, so it ends 24 units before the right edge. For width 640, the visible
            // line runs 24..616.
            Rect r = getAreaWH(width, 2.0f);
            drawImage(r, _resource._texture_menu_button_bg);

            r.x += VCViewBase._menu_icon_offset_x;
            r.width -= VCViewBase._navigation_button_height;
            drawImage(r, _resource._texture_menu_button_separator);
        }

        /// <summary>
        /// はじめのアイテム間区切線を表示しない
        /// </summary>
        protected void setStartItemSeparator()
        {
            _item_separator_start = true;
        }

        protected void drawItemSeparator()
        {
            // 最初の線を表示しない
            if (_item_separator_start)
            {
                _item_separator_start = false;
                return;
            }

            // Same drawing as drawMenuSeparator, but always across the full layout width.
            Rect r = getAreaWH(getLayoutWidth(), 2.0f);
            drawImage(r, _resource._texture_menu_button_bg);

            r.x += VCViewBase._menu_icon_offset_x;
            r.width -= VCViewBase._navigation_button_height;
            drawImage(r, _resource._texture_menu_button_separator);
        }

        protected void drawLabel(Rect position, string text, float font_size, TextAnchor alignment, Color color)
        {
            // Skips all work when the rect is off screen vertically. That culling matters for long
            // scrolled lists, because the trimming loop below is per character.
            if (isOutOfRange(position))
            {
                return;
            }

            GUIStyle style = new GUIStyle(GUI.skin.label);
            style.alignment = alignment;
            style.wordWrap = true;
            style.fontSize = (int)(font_size * _view_scale);
            style.padding = new RectOffset(0, 0, 0, 0);

            GUIStyleState styleState = new GUIStyleState();
            styleState.background = null;
            styleState.textColor = color;

            style.normal = styleState;

            Rect r = transformRect(position);

            GUIContent content = new GUIContent(text);
            // Trims the text so that no character starts on a line whose bottom would pass the
            // rect: for each index it takes the cursor's y inside the rect plus one font height.
            // Example: a 100-pixel rect with a 36-pixel font. A character 40 pixels down gives 76
            // and stays; one 80 pixels down gives 116, so the text is cut just before it.
            for(int i = 0; i < text.Length; i++)
            {
                float h = style.GetCursorPixelPosition(r, content, i).y - r.y + (font_size * _view_scale);
                if (h >= r.height)
                {
                    text = text.Substring(0, i);
                    break;
                }
            }

            GUI.Label(r, text, style);
        }

        protected void drawImage(Rect position, Texture2D image)
        {
            // This is the central image primitive: it culls off-screen rects, then stretches the
            // texture to fill the transformed rect whatever its aspect ratio. Most helpers draw
            // through here and so inherit the culling.
            if (isOutOfRange(position))
            {
                return;
            }

            Rect r = transformRect(position);
            GUI.DrawTexture(r, image, ScaleMode.StretchToFill);
        }

        /// <summary>
        /// Draws the icon, then a 116-unit mask starting 2 units up and to the left, so a 108-unit
        /// icon at x is covered from x-2 to x+114. The mask size does not depend on position's
        /// size, so it lines up only with icons of about _icon_image_size. The chat and profile
        /// variants differ only in the mask texture.
        /// </summary>
        protected void drawRoundIcon(Rect position, Texture2D image)
        {
            drawImage(position, image);

            Rect m = new Rect(position.x + VCViewBase._mask_offset, position.y + VCViewBase._mask_offset, VCViewBase._icon_mask_size, VCViewBase._icon_mask_size);
            drawImage(m, _resource._texture_mask_icon);
        }

        protected void drawRoundIconChat(Rect position, Texture2D image)
        {
            drawImage(position, image);
            
            Rect m = new Rect(position.x + VCViewBase._mask_offset, position.y + VCViewBase._mask_offset, VCViewBase._icon_mask_size, VCViewBase._icon_mask_size);
            drawImage(m, _resource._texture_mask_chat_icon);
        }

        protected void drawRoundIconProfile(Rect position, Texture2D image)
        {
            drawImage(position, image);
            
            Rect m = new Rect(position.x + VCViewBase._mask_offset, position.y + VCViewBase._mask_offset, VCViewBase._icon_mask_size, VCViewBase._icon_mask_size);
            drawImage(m, _resource._texture_mask_profile_icon);
        }

        /// <summary>
        /// Frames the image with eight mask pieces around a 264-unit square that starts 2 units up
        /// and to the left. The corners are 16x16 and the edges are stretched to 264 - 32 = 232.
        /// There is no center piece, so the image shows through.
        /// </summary>
        protected void drawRoundImageProfile(Rect position, Texture2D image)
        {
            drawImage(position, image);

            Rect m = new Rect(position.x + VCViewBase._mask_offset, position.y + VCViewBase._mask_offset, VCViewBase._profile_image_mask_size, VCViewBase._profile_image_mask_size);

            Rect m1a = new Rect(m.x, m.y, VCViewBase._shadow_texture_size, VCViewBase._shadow_texture_size);
            Rect m1b = new Rect(m.x + VCViewBase._shadow_texture_size, m.y, m.width - VCViewBase._shadow_texture_size * 2, VCViewBase._shadow_texture_size);
            Rect m1c = new Rect(m.x + m.width - VCViewBase._shadow_texture_size, m.y, VCViewBase._shadow_texture_size, VCViewBase._shadow_texture_size);
            Rect m2a = new Rect(m.x, m.y + VCViewBase._shadow_texture_size, VCViewBase._shadow_texture_size, m.height - VCViewBase._shadow_texture_size * 2);
            Rect m2c = new Rect(m.x + m.width - VCViewBase._shadow_texture_size, m.y + VCViewBase._shadow_texture_size, VCViewBase._shadow_texture_size, m.height - VCViewBase._shadow_texture_size * 2);
            Rect m3a = new Rect(m.x, m.y + m.height - VCViewBase._shadow_texture_size, VCViewBase._shadow_texture_size, VCViewBase._shadow_texture_size);
            Rect m3b = new Rect(m.x + VCViewBase._shadow_texture_size, m.y + m.height - VCViewBase._shadow_texture_size, m.width - VCViewBase._shadow_texture_size * 2, VCViewBase._shadow_texture_size);
            Rect m3c = new Rect(m.x + m.width - VCViewBase._shadow_texture_size, m.y + m.height - VCViewBase._shadow_texture_size, VCViewBase._shadow_texture_size, VCViewBase._shadow_texture_size);

            drawImage(m1a, _resource._texture_mask_profile_image_1a);
            drawImage(m1b, _resource._texture_mask_profile_image_1b);
            drawImage(m1c, _resource._texture_mask_profile_image_1c);
            drawImage(m2a, _resource._texture_mask_profile_image_2a);
            drawImage(m2c, _resource._texture_mask_profile_image_2c);
            drawImage(m3a, _resource._texture_mask_profile_image_3a);
            drawImage(m3b, _resource._texture_mask_profile_image_3b);
            drawImage(m3c, _resource._texture_mask_profile_image_3c);
        }


        /// <summary>
        /// addwidth reserves space on the right: 150 when the row is not indented (offset 0) and 20
        /// otherwise, so the wider value applies only to flush rows.
        /// </summary>
        protected bool drawItemBase(float offset, string icon, string name, string comment, float ex_height = 0, string unique_id = "")
        {
			float addwidth = 20;
			if(offset == 0){
				addwidth = 150;
			}
	
            // The row is 142 + ex_height tall. In the base height, the 108-unit icon at y 17
            // leaves 17 units above and below it. getAreaH runs before the off-screen check, so a
            // culled row still consumes its height and keeps later rows in place.
            Rect r = getAreaH(VCViewBase._item_height + ex_height);
            if (isOutOfRange(r))
            {
                return false;
            }

            drawImage(r, _resource._texture_bg);

            Rect r2 = getRect(offset + 20.0f, 17.0f, VCViewBase._icon_image_size, VCViewBase._icon_image_size);
            drawRoundIcon(r2, getProfileImage(icon));
            // Tapping the icon opens a profile. The user's own id pushes the own-profile view. Any
            // other non-empty id is stored on _navigation before the friend profile view is
            // pushed. An empty id leaves the icon inert.
            if (drawInvisibleButton(r2))
            {
                if (unique_id != string.Empty)
                {
                    if (unique_id == _weldaren._profile_data.unique_id)
                    {
                        _navigation.pushView(_navigation.getView(WeldarenViewType.kProfile));
                    }
                    else
                    {
                        _navigation._friend_profile_unique_id = unique_id;
                        _navigation.pushView(_navigation.getView(WeldarenViewType.kFriendProfile));
                    }
                }
            }
			// The text column starts 150 units in, past the icon. Its width is layout - 150 -
			// offset - addwidth: layout 640 with offset 0 gives 340, and offset 40 gives 640 - 150
			// - 40 - 20 = 430. The name takes 50 units from y 20, and the comment takes 70 units
			// from y 70.
			r2 = getRect(offset + 150.0f, 20.0f, getLayoutWidth() - 150 - offset - addwidth, 50.0f);
			drawLabel(r2, name, VCViewBase._item_name_font_size, TextAnchor.UpperLeft, _item_name_font_color);

			r2 = getRect(offset + 150.0f, VCViewBase._item_comment_height, getLayoutWidth() - 150 - offset - addwidth, VCViewBase._item_comment_height);
			drawLabel(r2, comment, VCViewBase._item_comment_font_size, TextAnchor.UpperLeft, _item_comment_font_color);

			return true;
        }

        protected void drawBubbleL(Rect position, string text, Texture2D image)
        {
            // Nine-sliced box: the wider 32-pixel border and padding are on the left, and the top
            // 56 pixels are kept unstretched. drawBubbleR mirrors the horizontal values. Border
            // and padding are raw pixels, not multiplied by _view_scale, while the font is scaled.
            GUIStyle style = new GUIStyle(GUI.skin.box);
            style.wordWrap = true;
            style.alignment = TextAnchor.UpperLeft;
            style.border = new RectOffset(32, 16, 56, 16);
            style.padding = new RectOffset(32, 16, 16, 16);
            style.fontSize = (int)(VCViewBase._text_box_font_size * _view_scale);

            GUIStyleState styleState = new GUIStyleState();
            styleState.background = image;
            styleState.textColor = _text_box_font_color;

            style.normal = styleState;

            Rect r = transformRect(position);
            GUI.Box(r, text, style);
        }

        protected void drawBubbleR(Rect position, string text, Texture2D image)
        {
            GUIStyle style = new GUIStyle(GUI.skin.box);
            style.wordWrap = true;
            style.alignment = TextAnchor.UpperLeft;
            style.border = new RectOffset(16, 32, 56, 16);
            style.padding = new RectOffset(16, 32, 16, 16);
            style.fontSize = (int)(VCViewBase._text_box_font_size * _view_scale);

            GUIStyleState styleState = new GUIStyleState();
            styleState.background = image;
            styleState.textColor = _text_box_font_color;

            style.normal = styleState;

            Rect r = transformRect(position);
            GUI.Box(r, text, style);
        }

        protected Vector2 calcBubbleSize(float width, string text)
        {
            // Measures with the left bubble's padding. The height gets a 72-pixel floor before
            // being converted back, so at scale 0.5 a one-line message never reports less than 144
            // design units. The width is the unwrapped text width capped at the given width; both
            // values are divided by _view_scale.
            GUIStyle style = new GUIStyle(GUI.skin.box);
            style.wordWrap = true;
            style.alignment = TextAnchor.UpperLeft;
            style.border = new RectOffset(32, 16, 16, 16);
            style.padding = new RectOffset(32, 16, 16, 16);
            style.fontSize = (int)(VCViewBase._text_box_font_size * _view_scale);
            width *= _view_scale;

            GUIContent content = new GUIContent(text);
            float h = style.CalcHeight(content, width);
            if (h < 72.0f)
            {
                h = 72.0f;
            }

            style.wordWrap = false;
            Vector2 size = style.CalcSize(content);
            if (size.x < width)
            {
                width = size.x;
            }
            size.x = width / _view_scale;
            size.y = h / _view_scale;

            return size;
        }

        /// <summary>
        /// scale multiplies only the font size, not the rect. Only the normal and hover states are
        /// overridden, so the pressed and focused states keep the skin's button look.
        /// </summary>
        protected bool drawRoundButton(Rect position, string text, float scale = 1.0f)
        {
            GUIStyle style = new GUIStyle(GUI.skin.button);

            style.alignment = TextAnchor.MiddleCenter;
            style.fontStyle = FontStyle.Normal;
            style.fontSize = (int)(VCViewBase._round_button_font_size * _view_scale * scale);
            
            GUIStyleState styleState = style.normal;
            styleState.textColor = _round_button_font_color;
            styleState.background = _resource._texture_round_f;
            style.normal = styleState;
            style.hover = styleState;

            Rect r = transformRect(position);
            bool ret = GUI.Button(r, text, style);

            return ret;
        }

        protected string drawTextArea(Rect position, string text, int max_length)
        {
            // Uses a single-line GUI.TextField with length limiting. The on, active and focused
            // states use the round_e texture, while normal and hover use round_f, so the
            // background changes while the field has focus.
            GUIStyle style = new GUIStyle(GUI.skin.textArea);
            style.alignment = TextAnchor.UpperLeft;
            style.fontSize = (int)(VCViewBase._text_area_font_size * _view_scale);

            GUIStyleState styleState = style.normal;
            styleState.textColor = _text_area_font_color;
            styleState.background = _resource._texture_round_f;
            style.normal = styleState;
            style.hover = styleState;

            GUIStyleState onStyleState = style.onNormal;
            onStyleState.textColor = _text_area_font_color;
            onStyleState.background = _resource._texture_round_e;
            style.onNormal = onStyleState;
            style.onHover = onStyleState;
            style.onActive = onStyleState;
            style.onFocused = onStyleState;

            style.active = onStyleState;
            style.focused = onStyleState;

            // This writes the cursor color into the shared GUI.skin settings. It stays in effect
            // for every later text control until another helper sets it again.
            GUI.skin.settings.cursorColor = _text_area_cursor_color;

            Rect r = transformRect(position);
            // The text is cut to max_length before drawing, and the edited result is cut again
            // afterwards, so neither a long initial value nor typing can return more than
            // max_length characters. With max 10, a 12-character value shows and returns its first
            // 10.
            if (text.Length > max_length)
            {
                text = text.Substring(0, max_length);
            }
            string temp = GUI.TextField(r, text, style);
            if (temp.Length > max_length)
            {
                temp = temp.Substring(0, max_length);
            }

            return temp;
        }

        /// <summary>
        /// Transparent text field: every state, off and on, has a null background, so it shows
        /// whatever was drawn under it, such as the search box slices in renderInnerSearchCore. No
        /// length limit is applied.
        /// </summary>
        protected string textFieldTr(Rect position, string text)
        {
            GUIStyle style = new GUIStyle(GUI.skin.textField);
            style.alignment = TextAnchor.MiddleLeft;
            style.fontSize = (int)(VCViewBase._text_box_font_size * _view_scale);
            
            GUIStyleState styleState = new GUIStyleState();
            styleState.background = null;
            styleState.textColor = new Color(0.30f, 0.30f, 0.30f, 1.00f);
            
            style.normal = styleState;
            style.hover = styleState;
            style.active = styleState;
            style.focused = styleState;
            
            style.onNormal = styleState;
            style.onHover = styleState;
            style.onActive = styleState;
            style.onFocused = styleState;
            
            GUI.skin.settings.cursorColor = new Color(0.30f, 0.30f, 0.30f, 1.00f);
            
            Rect r = transformRect(position);
            string temp = GUI.TextField(r, text, style);
            
            return temp;
        }

        /// <summary>
        /// Same as drawTextArea, but with a caller-chosen font size and a normal-state text color
        /// written in the code rather than read from _text_area_font_color.
        /// </summary>
        protected string textField2(Rect position, string text, float font_size, int max_length)
        {
            GUIStyle style = new GUIStyle(GUI.skin.textField);
            style.alignment = TextAnchor.MiddleLeft;
            style.fontSize = (int)(font_size * _view_scale);

            GUIStyleState styleState = new GUIStyleState();
            styleState.textColor = new Color(0.30f, 0.30f, 0.30f, 1.00f);
            styleState.background = _resource._texture_round_f;
            style.normal = styleState;
            style.hover = styleState;

            GUIStyleState onStyleState = new GUIStyleState();
            onStyleState.textColor = _text_area_font_color;
            onStyleState.background = _resource._texture_round_e;
            style.onNormal = onStyleState;
            style.onHover = onStyleState;
            style.onActive = onStyleState;
            style.onFocused = onStyleState;

            style.active = onStyleState;
            style.focused = onStyleState;

            GUI.skin.settings.cursorColor = new Color(0.30f, 0.30f, 0.30f, 1.00f);

            if (text.Length > max_length)
            {
                text = text.Substring(0, max_length);
            }
            Rect r = transformRect(position);
            string temp = GUI.TextField(r, text, style);
            if (temp.Length > max_length)
            {
                temp = temp.Substring(0, max_length);
            }

            return temp;
        }

        /// <summary>
        /// Variant of textField2 with no length limit, at the text box font size.
        /// </summary>
        protected string textField(Rect position, string text)
        {
            GUIStyle style = new GUIStyle(GUI.skin.textField);
            style.alignment = TextAnchor.MiddleLeft;
            style.fontSize = (int)(VCViewBase._text_box_font_size * _view_scale);

            GUIStyleState styleState = new GUIStyleState();
            styleState.textColor = new Color(0.30f, 0.30f, 0.30f, 1.00f);
            styleState.background = _resource._texture_round_f;
            style.normal = styleState;
            style.hover = styleState;

            GUIStyleState onStyleState = new GUIStyleState();
            onStyleState.textColor = _text_area_font_color;
            onStyleState.background = _resource._texture_round_e;
            style.onNormal = onStyleState;
            style.onHover = onStyleState;
            style.onActive = onStyleState;
            style.onFocused = onStyleState;

            style.active = onStyleState;
            style.focused = onStyleState;

            GUI.skin.settings.cursorColor = new Color(0.30f, 0.30f, 0.30f, 1.00f);

            Rect r = transformRect(position);
            string temp = GUI.TextField(r, text, style);

            return temp;
        }

        /// <summary>
        /// Draws left-aligned text in the same font size and gray as passwordField, with no
        /// background, so it can be placed in the same rect as the field.
        /// </summary>
        protected void drawPasswordFieldCover(Rect position, string text)
        {
            GUIStyle style = new GUIStyle(GUI.skin.label);
            style.alignment = TextAnchor.MiddleLeft;
            style.fontSize = (int)(VCViewBase._text_box_font_size * _view_scale);                
            GUIStyleState styleState = new GUIStyleState();
                styleState.textColor = new Color(0.30f, 0.30f, 0.30f, 1.00f);
            style.normal = styleState;

            Rect r = transformRect(position);
            GUI.Label(r, text, style);
        }
        
        /// <summary>
        /// Returns the real edited string, while the screen shows one masking character for each
        /// stored character.
        /// </summary>
        protected string passwordField(Rect position, string text)
        {
            GUIStyle style = new GUIStyle(GUI.skin.textField);
            style.alignment = TextAnchor.MiddleLeft;
            style.fontSize = (int)(VCViewBase._text_box_font_size * _view_scale);

            GUIStyleState styleState = new GUIStyleState();
            styleState.background = _resource._texture_round_f;
            styleState.textColor = new Color(0.30f, 0.30f, 0.30f, 1.00f);
            style.normal = styleState;
            style.hover = styleState;

            GUIStyleState onStyleState = new GUIStyleState();
            onStyleState.background = _resource._texture_round_e;
            onStyleState.textColor = _text_area_font_color;
            style.onNormal = onStyleState;
            style.onHover = onStyleState;
            style.onActive = onStyleState;
            style.onFocused = onStyleState;

            style.active = onStyleState;
            style.focused = onStyleState;

            GUI.skin.settings.cursorColor = new Color(0.30f, 0.30f, 0.30f, 1.00f);

            Rect r = transformRect(position);
            string temp = GUI.PasswordField(r, text, '●', style);


            
            return temp;
        }

        
        /// <summary>
        /// Text button with no background. The active state is not overridden, so the skin's
        /// pressed look appears while the button is held.
        /// </summary>
        protected bool button(Rect position, string text)
        {
            GUIStyle style = new GUIStyle(GUI.skin.button);
            style.alignment = TextAnchor.MiddleLeft;
            style.wordWrap = true;
            style.fontSize = (int)(VCViewBase._text_box_font_size * _view_scale);

            GUIStyleState styleState = new GUIStyleState();
            styleState.textColor = _button_font_color;
            styleState.background = null;
            style.normal = styleState;
            style.hover = styleState;
            style.focused = styleState;

            Rect r = transformRect(position);
            bool ret = GUI.Button(r, text, style);

            return ret;
        }

        /// <summary>
        /// Centered gray label at the text box size. labelL and labelR differ only in alignment,
        /// and labelL also in height.
        /// </summary>
        protected void label(Rect position, string text)
        {
            GUIStyle style = new GUIStyle(GUI.skin.label);
            style.alignment = TextAnchor.MiddleCenter;
            style.fontSize = (int)(VCViewBase._text_box_font_size * _view_scale);
            
            GUIStyleState styleState = new GUIStyleState();
            styleState.textColor = new Color(0.30f, 0.30f, 0.30f, 1.00f);
            
            style.normal = styleState;

            Rect r = transformRect(position);            
            GUI.Label(r, text, style);
        }
		
        protected void labelL(Rect position, string text)
        {
            GUIStyle style = new GUIStyle(GUI.skin.label);
            style.alignment = TextAnchor.MiddleLeft;
            style.fontSize = (int)(VCViewBase._text_box_font_size * _view_scale);
            
            GUIStyleState styleState = new GUIStyleState();
            styleState.textColor = new Color(0.30f, 0.30f, 0.30f, 1.00f);
            
            style.normal = styleState;
            
			// The height grows by half before drawing: a 60-unit rect becomes 90 with the same
			// top, so the middle-left text sits 15 units lower than label would put it.
			position.height *= 1.5f;


            Rect r = transformRect(position);
            GUI.Label(r, text, style);
        }


        protected void labelR(Rect position, string text)
        {
            GUIStyle style = new GUIStyle(GUI.skin.label);
            style.alignment = TextAnchor.MiddleRight;//label(position,text)と違うところ
            style.fontSize = (int)(VCViewBase._text_box_font_size * _view_scale);
            
            GUIStyleState styleState = new GUIStyleState();
            styleState.textColor = new Color(0.30f, 0.30f, 0.30f, 1.00f);
            
            style.normal = styleState;

            Rect r = transformRect(position);
            GUI.Label(r, text, style);
        }

        /// <summary>
        /// Lighter gray (0.7), centered text. renderInnerSearchCore draws it over the empty search
        /// field as a placeholder.
        /// </summary>
        protected void labelLTr(Rect position, string text)
        {
            GUIStyle style = new GUIStyle(GUI.skin.label);
            style.alignment = TextAnchor.MiddleCenter;
            style.fontSize = (int)(VCViewBase._text_box_font_size * _view_scale);
            
            GUIStyleState styleState = new GUIStyleState();
				styleState.textColor = new Color(0.70f, 0.70f, 0.70f, 1.00f);
            
            style.normal = styleState;

            Rect r = transformRect(position);
            GUI.Label(r, text, style);
        }
        
        
        /// <summary>
        /// Wrapping text box with no background and a 16-pixel border and padding on every side.
        /// </summary>
        protected void drawTextBox(Rect position, string text)
        {
            GUIStyle style = new GUIStyle(GUI.skin.box);
            style.wordWrap = true;
            style.alignment = TextAnchor.UpperLeft;
            style.border = new RectOffset(16, 16, 16, 16);
            style.padding = new RectOffset(16, 16, 16, 16);
            style.fontSize = (int)(VCViewBase._text_box_font_size * _view_scale);

            GUIStyleState styleState = new GUIStyleState();
            styleState.background = null;
            styleState.textColor = _text_box_font_color;

            style.normal = styleState;

            Rect r = transformRect(position);
            GUI.Box(r, text, style);
        }

        /// <summary>
        /// Centered text on the round_f background. boxL is the same with left alignment.
        /// </summary>
        protected void box(Rect position, string text)
        {
            GUIStyle style = new GUIStyle(GUI.skin.box);
            style.alignment = TextAnchor.MiddleCenter;

            style.fontSize = (int)(VCViewBase._text_box_font_size * _view_scale);

            GUIStyleState styleState = style.normal;
            styleState.textColor = new Color(0.30f, 0.30f, 0.30f, 1.00f);
            styleState.background = _resource._texture_round_f;
            style.normal = styleState;
            
            Rect r = transformRect(position);
            GUI.Box(r, text, style);
        }

        protected void boxL(Rect position, string text)
        {
            GUIStyle style = new GUIStyle(GUI.skin.box);
            style.alignment = TextAnchor.MiddleLeft;

            style.fontSize = (int)(VCViewBase._text_box_font_size * _view_scale);

            GUIStyleState styleState = style.normal;
            styleState.textColor = new Color(0.30f, 0.30f, 0.30f, 1.00f);
            styleState.background = _resource._texture_round_f;
            style.normal = styleState;
            
            Rect r = transformRect(position);
            GUI.Box(r, text, style);
        }

        /// <summary>
        /// Returns the index the user picked, or the incoming selected value when nothing was
        /// clicked. The selected cell uses the on states (azure background, white text), and the
        /// other cells use round_f. xCount is the number of columns.
        /// </summary>
        protected int drawSelectionGrid(Rect position, int selected, string[] texts, int xCount)
        {
            GUIStyle style = new GUIStyle(GUI.skin.button);
            style.alignment = TextAnchor.MiddleCenter;
            style.fontSize = (int)(VCViewBase._selection_grid_font_size * _view_scale);

            GUIStyleState styleState = new GUIStyleState();
            styleState.textColor = _selection_grid_font_color;
            styleState.background = _resource._texture_round_f;
            style.normal = styleState;
            style.hover = styleState;

            GUIStyleState styleState2 = new GUIStyleState();
            styleState2.textColor = _selection_grid_on_font_color;
            styleState2.background = _resource._texture_round_azure;
            style.onNormal = styleState2;
            style.onHover = styleState2;

            Rect r = transformRect(position);
            int ret = GUI.SelectionGrid(r, selected, texts, xCount, style);

            return ret;
        }

        /// <summary>
        /// The image grid keeps the skin's button backgrounds and font; only the alignment changes.
        /// </summary>
        protected int drawSelectionGridImage(Rect position, int selected, Texture2D[] images, int xCount)
        {
            GUIStyle style = new GUIStyle(GUI.skin.button);
            style.alignment = TextAnchor.MiddleCenter;


            Rect r = transformRect(position);
            int ret = GUI.SelectionGrid(r, selected, images, xCount, style);

            return ret;
        }

        public virtual void willAppear()
        {
            // Resets per-visit state. Zeroing the counter makes the first updateData call run
            // updateDataCore at once. Replacing _uiccs_list drops any request states still queued
            // from an earlier visit. Overrides must call the base to keep this behavior.
            _update_data_counter = 0;
            _did_appear = false;
            _uiccs_list = new List<UICCState>();
        }

        public virtual void didAppear()
        {
            // Until this flag is set, checkStatus returns early, so request states added before
            // then stay queued and are delivered after the view has appeared.
            _did_appear = true;
        }

        public virtual void free()
        {
        }

        public virtual void onPlus()
        {
        }

        public virtual void onChat()
        {
        }

        public virtual void onPost()
        {
        }

        public virtual void onEdit()
        {
            // renderNavigationBarCore reads _edit_mode to choose between the done and edit labels
            // on the next pass. Overrides must call the base, or set the flag themselves, for the
            // label to swap.
            _edit_mode = true;
        }

        public virtual void onEditOk()
        {
            _edit_mode = false;
        }

        public virtual void onCancel()
        {
        }

        public virtual void drawBG(float y, float height)
        {
            // Splits the width into the main panel, an 8-unit line and a 112-unit right strip. For
            // a 640 layout these are 0..520, 520..528 and 528..640. The y and height parameters
            // let renderInnerSearchCore reuse this for the 96-unit search window.
            Rect r = new Rect(0.0f, y, _layout_width - VCViewBase._bg_line_width - VCViewBase._main_bg_r_width, height);
            drawImage(r, _resource._texture_bg_main_l);

            r = new Rect(_layout_width - VCViewBase._bg_line_width - VCViewBase._main_bg_r_width, y, VCViewBase._bg_line_width, height);
            drawImage(r, _resource._texture_bg_main_line);

            r = new Rect(_layout_width - VCViewBase._main_bg_r_width, y, VCViewBase._main_bg_r_width, height);
            drawImage(r, _resource._texture_bg_main_r);
			
            // The system info overlay is part of the background, so any content drawn later in the
            // pass covers it.
            if (_navigation._show_system_info)
            {
                drawSystemInfo(0.0f, 20.0f);
            }
        }

        public virtual void updateData()
        {
            // Limits updateDataCore to one call in every 60. With the counter at 0, the first call
            // refreshes and sets 60, and the decrement leaves 59. Calls 2 to 60 count down to 0,
            // and call 61 refreshes again. render calls this once per pass, so the interval is
            // counted in render passes, not time.
            if (_update_data_counter <= 0)
            {
                updateDataCore();
                _update_data_counter = 60;
            }
            _update_data_counter--;
        }

        public virtual void updateDataCore()
        {
        }

        public virtual void render()
        {
            drawBG(0.0f, _layout_height);

            // checkStatus runs before any content is drawn, so state changed by the success and
            // error hooks is already visible to renderCore in the same pass.
            resetLayout();
            checkStatus();

            // These calls discard their rects and only reserve the height of the bar and search
            // box, so scrolled content starts below them.
            if (_navigation_bar)
            {
                getAreaH(VCViewBase._navigation_bar_height);
            }


            if (_inner_search)
            {
                getAreaH(VCViewBase._search_box_height);
            }

            // setScrollParam runs before renderCore, so it clamps using the content height
            // recorded in the previous pass. A change in content height takes effect on scrolling
            // one pass later.
            setScrollParam();

            _start_scroll_position = 0.0f;

            updateData();
            renderCore();

            // A zero-height area's y is where content ended. Because the start was reset to 0,
            // this y is also the content height.
            Rect endR = getAreaH(0);
            _end_scroll_position = endR.y;

            // renderCore2 draws with no scroll offset, so its output stays fixed on screen
            // regardless of scrolling. The saved offset is restored afterwards for the next pass.
            float old_offset_y = _view_offset_y;
            _view_offset_y = 0.0f;
            renderCore2();
            _view_offset_y = old_offset_y;

            // The bar is drawn last, inside a GUI.Window, so it lies over the scrolled content.
            // The layout is reset and the scroll offset zeroed so the bar stays fixed at the top.
            if (_navigation_bar)
            {
                resetLayout();
                float old_offset_y2 = _view_offset_y;
                _view_offset_y = 0.0f;
                renderNavigationBar();
                if (_inner_search)
                {
                    renderInnerSearch();
                }

                // The shadows are at fixed positions: under the bar at y 98, and also under the
                // search box at 98 + 96 = 194 when it is shown.
                Rect r = new Rect(0, VCViewBase._navigation_bar_height, getLayoutWidth(), VCViewBase._shadow_texture_size);
                drawImage(r, _resource._texture_shadow_down);
                if (_inner_search)
                {
                    r = new Rect(0, (VCViewBase._search_box_height + VCViewBase._navigation_bar_height), getLayoutWidth(), VCViewBase._shadow_texture_size);
                    drawImage(r, _resource._texture_shadow_down);
                }
                _view_offset_y = old_offset_y2;
            }
        }

        public virtual void renderCore()
        {
        }

        public virtual void renderCore2()
        {
        }

        public virtual void checkStatusSuccess(UICCState uiccs)
        {
        }

        public virtual void checkStatusError(UICCState uiccs)
        {
        }

        /// <summary>
        /// Polls each queued request state once per render pass and delivers the finished ones to
        /// the hooks.
        /// </summary>
        public virtual void checkStatus()
        {
            if (! _did_appear)
            {
                return ;
            }
    
            if (_uiccs_list == null)
            {
                return ;
            }

            // Walks from the end, so any states that the hooks append through addCCState during
            // this loop are not visited now but are kept for the next pass.
            for (int j = _uiccs_list.Count - 1; j >= 0; j--)
            {    
                if (_uiccs_list[j].isWait())
                {
                    continue;
                }

                // isAllOk and isError are tested separately. A state for which both hold reaches
                // both hooks, and one for which neither holds is dropped without a callback once
                // it stops waiting.
                if (_uiccs_list[j].isAllOk())
                {
                    checkStatusSuccess(_uiccs_list[j]);
                }

                if (_uiccs_list[j].isError())
                {
                    checkStatusError(_uiccs_list[j]);
                }

                // Setting entries to null instead of removing them keeps the indices stable during
                // the loop. The RemoveAll below then compacts the list in one step.
                _uiccs_list[j] = null;
            }

            _uiccs_list.RemoveAll(new Predicate<UICCState>((UICCState uiccs) => { return (uiccs == null); }));
        }

        public virtual void addCCState(CCState ccs)
        {
            // The wrapped state is reported later by checkStatus, on a pass after didAppear,
            // through checkStatusSuccess or checkStatusError.
            _uiccs_list.Add(new UICCState(ccs));
        }

        public virtual void addCCState(CCState ccs, string type)
        {
            _uiccs_list.Add(new UICCState(ccs, type));
        }

        public virtual void onOverTop()
        {
        }

        public virtual void onUnderBottom()
        {
        }

        public virtual void drawShadow(float offset_x)
        {
        }

        protected List<UICCState> _uiccs_list = new List<UICCState>();

        public float getContentHeight()
        {
            // This is the height from the last completed render pass, not the current one, when
            // called from renderCore.
            return _end_scroll_position - _start_scroll_position;
        }

        public void setScrollToBottom()
        {
            // Sets the offset straight to -(content height - visible height), with no easing. For
            // 1500 units of content and 1024 visible, this gives -476. When the content is shorter
            // than the visible area, the result is positive; the next setScrollParam then calls
            // onOverTop and eases it back to 0.
            float ch = getContentHeight() - (_layout_height - _bottom_area_height);
            _view_content_offset_y = ch * -1.0f;
        }

        /// <summary>
        /// スクロールパラメータを設定する
        /// </summary>
        protected void setScrollParam()
        {   
            // While a drag is in progress and this view owns the GUI, the offset follows the
            // finger: it is _view_content_offset_y minus the drag distance, unclamped, and
            // _view_content_offset_y itself is left unchanged.
            if (_gui && _navigation._drag)
            {
                _view_offset_y = _view_content_offset_y - _navigation._drag_move_y;
            }
            else
            {
                // Otherwise, any movement handed over by _navigation is applied once and then
                // cleared. Offsets are negative when scrolled down: 0 shows the top and -max shows
                // the bottom.
                _view_content_offset_y -= _navigation._current_content_move_y;
                _navigation._current_content_move_y = 0.0f;

                // max is how far the content can scroll, namely the content height minus the
                // visible height. For content 1500, layout 1136 and bottom area 112, that is 1500
                // - 1024 = 476.
                float h = _end_scroll_position - _start_scroll_position;
                float max = h - (_layout_height - _bottom_area_height);

                float target = _view_content_offset_y;

                // These hooks fire on every pass in which the offset is beyond an end, not just
                // once, so they run repeatedly while the content is pulled past an edge.
                if (_view_content_offset_y > 0.0f)
                {
                    onOverTop();
                }

                if (_view_content_offset_y < max * -1.0f)
                {
                    onUnderBottom();
                }

                // The target is 0 at or above the top, and also whenever the content fits (max <=
                // 0). It is -max when past the bottom. Otherwise it stays at the current offset,
                // so nothing moves.
                if (_view_content_offset_y >= 0.0f)
                {
                    target = 0.0f;
                }

                if (_view_content_offset_y < 0.0f)
                {
                    if (max > 0.0f && _view_content_offset_y < max * -1.0f)
                    {
                        target = max * -1.0f;
                    }
                    if (max <= 0.0f)
                    {
                        target = 0.0f;
                    }
                }

                // Closes 10% of the gap per pass and snaps when within one unit. Offset -500 with
                // target -476 moves to -497.6, then -495.44, and so on.
                float n = target - _view_content_offset_y;
                if (n * n < 1.0f)
                {
                    _view_content_offset_y = target;
                }
                else
                {
                    _view_content_offset_y += (target - _view_content_offset_y) * 0.1f;
                }

                _view_offset_y = _view_content_offset_y;
            }
        }

        protected void renderInnerSearch()
        {            
            Rect r = getAreaH(VCViewBase._search_box_height);
            r = transformRect(r);

            GUIStyle style = new GUIStyle(GUI.skin.window);
            style.normal.background = null;

            // Adding 1000 keeps this window's id apart from the navigation bar's, which uses the
            // bare view type value, as long as the view type values stay below 1000.
            GUI.Window((1000 + (int)_view_type), r, renderInnerSearchCore, "inner_search_window", style);
        }

        private void renderInnerSearchCore(int id)
        {
            // When this view does not own the GUI, the controls inside the search window are drawn
            // disabled.
            if (! _gui)
            {
                GUI.enabled = false;
            }

            // GUI.Window content uses window-local coordinates, so the inherited offsets are
            // zeroed while drawing and restored at the end.
            float old_offset_x = _view_offset_x;
            float old_offset_y = _view_offset_y;
            _view_offset_x = 0.0f;
            _view_offset_y = 0.0f;

            drawBG(0.0f, VCViewBase._search_box_height);

            // Three-slice search box, 80 tall at y 16. For a 640 layout, the left cap covers
            // 20..68, the middle starts at 64 with width 640 - 92 - 40 = 508 and ends at 572, and
            // the right cap covers 572..620.
            Rect boxL = new Rect(VCViewBase._mask_offset + 22.0f, VCViewBase._shadow_texture_size, VCViewBase._navigation_button_height, VCViewBase._button_height);
            drawImage(boxL, _resource._texture_search_box_l);

        Rect boxM = new Rect(64.0f,
                                 VCViewBase._shadow_texture_size,
                                 _layout_width - (VCViewBase._mask_offset + VCViewBase._navigation_button_height) * 2.0f - (VCViewBase._mask_offset + 22.0f) * 2.0f,
                                 VCViewBase._button_height);

        drawImage(boxM, _resource._texture_search_box_m);

            Rect boxR = new Rect(_layout_width - VCViewBase._navigation_button_height - (VCViewBase._mask_offset + 22.0f),
                                 VCViewBase._shadow_texture_size,
                                 VCViewBase._navigation_button_height, VCViewBase._button_height);

            drawImage(boxR, _resource._texture_search_box_r);

			// The magnifier sits at layout - 100: x 540 for a 640 layout, y 26, size 50x50.
			const int WIDTH = 50;
			const int MARGIN = 20;
			Rect handlens = new Rect(_layout_width - 30 - WIDTH - MARGIN,
			                         26, WIDTH, WIDTH);

            drawImage(handlens, _resource._texture_search_box_handlens);


            Rect shadow = new Rect(0.0f, 0.0f, _layout_width, VCViewBase._shadow_texture_size);
            drawImage(shadow, _resource._texture_shadow_down);

            Rect r = new Rect(0.0f, 0.0f, _layout_width, VCViewBase._search_box_height);

            // r0 keeps the full 96-unit window rect for the invisible button. The text field is
            // inset 50 on each side, covering 50..590 for a 640 layout.
            Rect r0 = new Rect(r);

            r.x += 50;
            r.width -= 50 * 2;
			
			_inner_search_name = textFieldTr(r, _inner_search_name);

            // The placeholder is drawn over the field only while the search string is empty, and
            // it disappears as soon as a character is typed.
            if (_inner_search_name == string.Empty)
            {
                labelLTr(r, "  カプトモ検索");
            }

            if (drawInvisibleButton(r0))
            {
            }

            _view_offset_x = old_offset_x;
            _view_offset_y = old_offset_y;        
        }

        protected void renderNavigationBar()
        {
            Rect r = getAreaH(VCViewBase._navigation_bar_height);
            r = transformRect(r);

            GUIStyle style = new GUIStyle(GUI.skin.window);
            style.normal.background = null;

            // Window ids must be unique among the windows drawn in the same pass, so each view
            // type uses its own value here.
            GUI.Window((int)_view_type, r, renderNavigationBarWin, "navigation_window", style);
        }

        protected void renderNavigationBarWin(int id)
        {
            float old_offset_x = _view_offset_x;
            float old_offset_y = _view_offset_y;
            _view_offset_x = 0.0f;
            _view_offset_y = 0.0f;

            // Restarts the layout cursor inside the window, so renderNavigationBarCore's getAreaH
            // row lands at the window's top.
            resetLayout();
            renderNavigationBarCore();

            _view_offset_x = old_offset_x;
            _view_offset_y = old_offset_y;
        }

        /// <summary>
        /// Lays out the bar in three stages: left icons growing rightward from x 26; right icons
        /// and then text buttons growing leftward from the right edge; and the title in the space
        /// left between them. The flags are read on every pass, so toggling one takes effect
        /// immediately.
        /// </summary>
        protected void renderNavigationBarCore()
        {
            Rect r = getAreaH(VCViewBase._navigation_bar_height);
            drawNavigationBar(r);
            Rect title_area = new Rect(r);

            Rect r2 = new Rect(VCViewBase._navigation_button_x, VCViewBase._navigation_button_y, VCViewBase._navigation_button_width, VCViewBase._navigation_button_height);
            if (_left_menu_button)
            {
                drawImage(r2, _resource._texture_navigation_button_left);

                // Each left-side control uses the same 98x98 hit square at the bar's top-left
                // corner, whichever slot its icon was drawn in.
                Rect r1 = new Rect(0, 0, VCViewBase._navigation_bar_height, VCViewBase._navigation_bar_height);
                if (drawInvisibleButton(r1))
                {
                    if (_navigation._show_left_menu)
                    {
                        _navigation.closeLeftMenu();
                    }
                    else
                    {
                        _navigation.openLeftMenu();
                    }
                }
                // Advancing r2.x by 78 moves the next left icon into the next slot. The final r2.x
                // becomes the title's left bound.
                r2.x += VCViewBase._navigation_button_width2;
            }
            if (_back_button)
            {
                drawImage(r2, _resource._texture_navigation_button_back);

                Rect r1 = new Rect(0, 0, VCViewBase._navigation_bar_height, VCViewBase._navigation_bar_height);
                if (drawInvisibleButton(r1))
                {
                    _navigation.ascend();
                }
                r2.x += VCViewBase._navigation_button_width2;
            }
            if (_cancel_button)
            {
                drawImage(r2, _resource._texture_navigation_button_cancel);

                Rect r1 = new Rect(0, 0, VCViewBase._navigation_bar_height, VCViewBase._navigation_bar_height);
                if (drawInvisibleButton(r1))
                {
                    onCancel();
                }
                r2.x += VCViewBase._navigation_button_width2;
            }

            // The title starts no further left than 104. With no left icon, r2.x is 26 and title_x
            // becomes 104; with the left menu and back icons, it is 26 + 78 + 78 = 182.
            float title_x = r2.x;
            if (title_x < VCViewBase._menu_margin)
            {
                title_x = VCViewBase._menu_margin;
            }

            // Restarts r2 at the right edge. Right icons subtract before drawing, so the first one
            // occupies width - 78.
            r2.x = getLayoutWidth();

            if (_right_menu_button)
            {
                r2.x -= VCViewBase._navigation_button_width2;
                drawImage(r2, _resource._texture_navigation_button_friend);

                // Each right-side icon uses the same 98x98 hit square at the bar's top-right
                // corner.
                Rect r1 = new Rect(getLayoutWidth() - VCViewBase._navigation_bar_height, 0, VCViewBase._navigation_bar_height, VCViewBase._navigation_bar_height);
                if (drawInvisibleButton(r1))
                {
                    if (_navigation._show_right_menu)
                    {
                        _navigation.closeRightMenu();
                    }
                    else
                    {
                        _navigation.openRightMenu();
                    }
                }
            }
            if (_right_menu2_button)
            {
                r2.x -= VCViewBase._navigation_button_width2;
                drawImage(r2, _resource._texture_navigation_button_chat);

                Rect r1 = new Rect(getLayoutWidth() - VCViewBase._navigation_bar_height, 0, VCViewBase._navigation_bar_height, VCViewBase._navigation_bar_height);
                if (drawInvisibleButton(r1))
                {
                    if (_navigation._show_right_menu2)
                    {
                        _navigation.closeRightMenu2();
                    }
                    else
                    {
                        _navigation.openRightMenu2();
                    }
                }
            }
            if (_exit_button)
            {
                r2.x -= VCViewBase._navigation_button_width2;
                drawImage(r2, _resource._texture_navigation_button_exit);

                Rect r1 = new Rect(getLayoutWidth() - VCViewBase._navigation_bar_height, 0, VCViewBase._navigation_bar_height, VCViewBase._navigation_bar_height);
                if (drawInvisibleButton(r1))
                {
                    _navigation.pushView(_navigation.getView(WeldarenViewType.kExit));
                }
            }
            if (_add_button)
            {
                r2.x -= VCViewBase._navigation_button_width2;
                drawImage(r2, _resource._texture_navigation_button_plus);

                Rect r1 = new Rect(getLayoutWidth() - VCViewBase._navigation_bar_height, 0, VCViewBase._navigation_bar_height, VCViewBase._navigation_bar_height);
                if (drawInvisibleButton(r1))
                {
                    onPlus();
                }
            }

            // Text buttons use the taller 78x58 slot at y 20 and step 104 left from wherever the
            // icons ended. For a 640 layout with the friend icon at 562, a single text button
            // covers 458..536.
            r2.y = VCViewBase._navigation_button_y2;
            r2.width = VCViewBase._navigation_button_width2;
            r2.height = VCViewBase._navigation_button_height2;
            if (_chat_button)
            {
                r2.x -= VCViewBase._menu_margin;
                drawImage(r2, _resource._texture_navigation_button_base);
                drawLabel(r2, "開始", VCViewBase._navigation_button_font_size, TextAnchor.MiddleCenter, _navigation_button_font_color);

                // The text button hit area is the right 124 units (98 + 26) of the bar, and it is
                // the same for each kind of text button.
                Rect r1 = new Rect(getLayoutWidth() - VCViewBase._navigation_bar_height - VCViewBase._navigation_button_x, 0, VCViewBase._navigation_bar_height + VCViewBase._navigation_button_x, VCViewBase._navigation_bar_height);
                if (drawInvisibleButton(r1))
                {
                    onChat();
                }
            }
            if (_post_button)
            {
                r2.x -= VCViewBase._menu_margin;
                drawImage(r2, _resource._texture_navigation_button_base);
                drawLabel(r2, "投稿", VCViewBase._navigation_button_font_size, TextAnchor.MiddleCenter, _navigation_button_font_color);

                Rect r1 = new Rect(getLayoutWidth() - VCViewBase._navigation_bar_height - VCViewBase._navigation_button_x, 0, VCViewBase._navigation_bar_height + VCViewBase._navigation_button_x, VCViewBase._navigation_bar_height);
                if (drawInvisibleButton(r1))
                {
                    onPost();
                }
            }
            if (_edit_button)
            {
                r2.x -= VCViewBase._menu_margin;
                // The same slot shows the done label in edit mode and the edit label otherwise,
                // calling onEditOk or onEdit. Those base methods flip _edit_mode, so the label
                // swaps on the next pass.
                if (_edit_mode)
                {
                    drawImage(r2, _resource._texture_navigation_button_base);
                    drawLabel(r2, "完了", VCViewBase._navigation_button_font_size, TextAnchor.MiddleCenter, _navigation_button_font_color);

                    Rect r1 = new Rect(getLayoutWidth() - VCViewBase._navigation_bar_height - VCViewBase._navigation_button_x, 0, VCViewBase._navigation_bar_height + VCViewBase._navigation_button_x, VCViewBase._navigation_bar_height);
                    if (drawInvisibleButton(r1))
                    {
                        onEditOk();
                    }
                }
                else
                {
                    drawImage(r2, _resource._texture_navigation_button_base);
                    drawLabel(r2, "編集", VCViewBase._navigation_button_font_size, TextAnchor.MiddleCenter, _navigation_button_font_color);

                    Rect r1 = new Rect(getLayoutWidth() - VCViewBase._navigation_bar_height - VCViewBase._navigation_button_x, 0, VCViewBase._navigation_bar_height + VCViewBase._navigation_button_x, VCViewBase._navigation_bar_height);
                    if (drawInvisibleButton(r1))
                    {
                        onEdit();
                    }
                }
            }

            // The title width runs from x 26 to the leftmost right-side item, capped at width -
            // 104. Example: a 640 layout with left menu, back, the friend icon and one text button
            // leaves r2.x at 458, so title_width is 432 and title_x is 182.
            float title_width = r2.x - VCViewBase._navigation_button_x;
            if (title_width > getLayoutWidth() - VCViewBase._menu_margin)
            {
                title_width = getLayoutWidth() - VCViewBase._menu_margin;
            }

            // Continuing that example, the title area starts at 182 + 40 = 222 and is 432 - 182 -
            // 80 = 170 wide.
            title_area.x = title_x + 40.0f;
            title_area.width = title_width - title_x - VCViewBase._button_height;

            // A measured height over 60 units selects the top-aligned title; anything shorter is
            // centered vertically in the bar.
            Vector2 size = calcNavigationTitle(title_area.width, _title);
            if (size.y > 60.0f)
            {
                drawNavigationTitle2(title_area, _title);
            }
            else
            {
                drawNavigationTitle(title_area, _title);
            }
            
            if (_chat_icon_p || _chat_icon_g)
            {
                Vector2 size2 = calcNavigationTitle(title_area.width, _title);
                // Places the icon as if the title were centered in the whole bar: (layout - title
                // width) / 2, minus the 36-unit icon width and a 20-unit gap. A 640 layout and a
                // 200-unit title give x 164. When both flags are set, both icons are drawn in the
                // same rect, with g over p.
                float x = (getLayoutWidth() - size2.x) * 0.5f - VCViewBase._menu_icon_height - 20.0f;
                title_area = getRect(x, 35.0f, VCViewBase._menu_icon_height, VCViewBase._navigation_button_font_size);
                if (_chat_icon_p)
                {
                    drawImage(title_area, _resource._texture_chat_icon_p);
                }
                if (_chat_icon_g)
                {
                    drawImage(title_area, _resource._texture_chat_icon_g);
                }
            }

            // 操作を奪う
            if (drawInvisibleButton(r))
            {
            }
        }

        public string getFriendName(string unique_id)
        {
            // Picks the friend's label name, then nickname, then unique id, taking the first that
            // is not empty. An id missing from the friend table yields an empty string. Only
            // string.Empty counts as empty, so a null label name is returned as null.
            if (!_weldaren._friend_info.friends.ContainsKey(unique_id))
            {
                return string.Empty;
            }

            string name = _weldaren._friend_info.friends[unique_id].labelname;
            if (name == string.Empty)
            {
                name = _weldaren._friend_info.friends[unique_id].nickname;
            }
            if (name == string.Empty)
            {
                name = _weldaren._friend_info.friends[unique_id].unique_id;
            }
            return name;
        }

        public string getShowName(string labelname, string nickname, string unique_id)
        {
            // Same fallback order as getFriendName, applied to values the caller already has,
            // without consulting the friend table.
            string name = labelname;
            if (name == string.Empty)
            {
                name = nickname;
            }
            if (name == string.Empty)
            {
                name = unique_id;
            }
            return name;
        }

        /*
            ブロックしているフレンドか判定する
        */
        public bool isBlockFriend(string unique_id)
        {
            // An id not in the friend table is never reported as blocked. A listed friend counts
            // only when its attribute equals the block value exactly.
            if (_weldaren._friend_info.friends.ContainsKey(unique_id))
            {
                if (_weldaren._friend_info.friends[unique_id].attribute == (long)WeldarenAttributeType.kBlock)
                {
                    return true;
                }
            }
            return false;
        }

        public bool isOutOfRange(Rect r)
        {
            // Culls only vertically, in screen pixels after transformRect. It returns true when
            // the rect starts below the device screen height or ends above 0. With a 1920-pixel
            // screen, a rect at y 2000 is out, one from -50 to -10 is out, and one from -50 to 10
            // is in. Horizontal position is ignored.
            Rect tr = transformRect(r);

            if (tr.y > _device_screen_height || (tr.y + tr.height) < 0)
            {
                return true;
            }
            return false;
        }

        public void reportUser(string unique_id)
        {
            // Builds an inquiry address with the user's id, a fixed os value and the app's version
            // text as query parameters, and hands it to the platform through Application.OpenURL.
            string ver = _navigation.getVersionText();
            string url = "https://support.example/mail/inquiry/?title=CAP&id=" + unique_id + "&os=android&ver=" + ver;

            Application.OpenURL(url);
        }

        /// <summary>
        /// ラベルを表示
        /// </summary>
        /// <param name="text"></param>
        public void drawMessage(string text, TextAnchor alignment = TextAnchor.MiddleCenter)
        {
            // A null message is drawn as empty rather than passed on to drawLabel.
            if (text == null)
            {
                text = string.Empty;
            }

            // Takes a fixed 300-unit row, fills it with the background and insets the text 20
            // units on each side. drawLabel trims any text that would overflow the row.
            Rect r = getAreaH(300.0f);
            drawImage(r, _resource._texture_bg);

            r.x += 20.0f;
            r.width -= 40.0f;
            drawLabel(r, text, VCViewBase._message_font_size, alignment, _message_font_color);
        }

        public void drawMessageL(string text)
        {
            drawMessage(text, TextAnchor.MiddleLeft);
        }

        public void drawMessageOkAscend()
        {
            Rect r2 = getAreaH(200.0f);
            drawImage(r2, _resource._texture_bg);
            // Centers a 200-wide OK button at the top of a 200-unit row: x = (layout - 200) / 2,
            // which is 220 for a 640 layout. Pressing it calls _navigation.ascend().
            r2 = getRect((_layout_width - 200.0f) * 0.5f, 0.0f, 200.0f, VCViewBase._button_height);
            if (drawRoundButton(r2, "OK", 1.0f))
            {
                _navigation.ascend();
            }
        }

        public void drawSystemInfo(float x, float y)
        {
            // Debug overlay shown from drawBG when _navigation._show_system_info is set. It shows
            // system RAM in MB as the platform reports it, used heap and managed memory in bytes,
            // and GC.GetTotalMemory(false), which does not force a collection.
            int m = SystemInfo.systemMemorySize;
            uint h = Profiler.usedHeapSize;
            long g = GC.GetTotalMemory(false);

            Rect r = new Rect(x + 20, y, _layout_width, 30.0f);
            Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

            r.y += 30.0f;
            drawLabel(r, "system memory", 20.0f, TextAnchor.MiddleLeft, color);
            r.y += 30.0f;
            drawLabel(r, m.ToString() + "MB", 20.0f, TextAnchor.MiddleLeft, color);
            r.y += 60.0f;
            drawLabel(r, "heap", 20.0f, TextAnchor.MiddleLeft, color);
            r.y += 30.0f;
            drawLabel(r, h.ToString() + "B", 20.0f, TextAnchor.MiddleLeft, color);
            r.y += 30.0f;
            // The KB and MB rows use integer division, so 3,500,000 bytes shows as 3417 KB and 3
            // MB. Rows are 30 units apart, with 60 between groups, and the first row at y + 30.
            drawLabel(r, (h / 1024).ToString() + "KB", 20.0f, TextAnchor.MiddleLeft, color);
            r.y += 30.0f;
            drawLabel(r, (h / 1024 / 1024).ToString() + "MB", 20.0f, TextAnchor.MiddleLeft, color);
            r.y += 60.0f;
            drawLabel(r, "gc total memory", 20.0f, TextAnchor.MiddleLeft, color);
            r.y += 30.0f;
            drawLabel(r, g.ToString() + "B", 20.0f, TextAnchor.MiddleLeft, color);
            r.y += 30.0f;
            drawLabel(r, (g / 1024).ToString() + "KB", 20.0f, TextAnchor.MiddleLeft, color);
            r.y += 30.0f;
            drawLabel(r, (g / 1024 / 1024).ToString() + "MB", 20.0f, TextAnchor.MiddleLeft, color);
        }

         /*
            Image
        */

        public Texture2D getImage(string image)
        {
            // Null and empty names skip the download and show the background texture. Each call
            // asks the manager again and returns the background until the state is COMPLETE, so a
            // row drawn on every pass picks up the texture as soon as it is ready.
            if (image == null)
            {
                return _resource._texture_bg;
            }

            if (image == string.Empty)
            {
                return _resource._texture_bg;
            }

            CCResource ccr = _weldarenManager.DownloadImage(image, true);
            if (ccr.state == CCResource.STATE.COMPLETE)
            {   
                return ccr.texture;
            }
            return _resource._texture_bg;
        }

        public Texture2D getProfileImage(string icon)
        {
            // Same logic as getImage. drawItemBase uses it for list row icons.
            if (icon == null)
            {
                return _resource._texture_bg;
            }

            if (icon == string.Empty)
            {
                return _resource._texture_bg;
            }

            CCResource ccr = _weldarenManager.DownloadImage(icon, true);
            if (ccr.state == CCResource.STATE.COMPLETE)
            {
                return ccr.texture;
            }
            return _resource._texture_bg;
        }

        public Texture2D getStampImage(long stamp_id)
        {
            // Stamp id 0 means no stamp and shows the background. Any other id goes through
            // DownloadStamp and is shown once the state is COMPLETE.
            if (stamp_id == 0)
            {
                return _resource._texture_bg;
            }

            CCResource ccr = _weldarenManager.DownloadStamp(stamp_id);
            if (ccr.state == CCResource.STATE.COMPLETE)
            {
                
                return ccr.texture;
            }
            return _resource._texture_bg;
        }

        /// <summary>
        /// 日付表示用文字列を取得する
        /// </summary>
        /// <param name="date_time">Date time.</param>
        public string getDateText(DateTime date_time)
        {
            // The year is padded to four digits, the month and day are not padded, and each is
            // followed by its unit character.
            string text = string.Format("{0:D4}年{1:D}月{2:D}日", date_time.Year, date_time.Month, date_time.Day);
            return text;
        }

        /// <summary>
        /// 時刻表示用文字列を取得する
        /// </summary>
        /// <param name="date_time">Date time.</param>
        public string getTimeText(DateTime date_time)
        {
            // The hour and minute are not padded, so a minute value of 5 shows as a single digit.
            string text = string.Format("{0:D}時{1:D}分", date_time.Hour, date_time.Minute);
            return text;
        }

        /// <summary>
        /// 日付時刻表示用文字列を取得する
        /// </summary>
        /// <param name="date_time">Date time.</param>
        public string getDateTimeTextOpt(DateTime date_time)
        {
            // Shows only the time for today's entries, adds the month and day for other days, and
            // also adds the year for other years. date_time is compared field by field with the
            // local DateTime.Now as it is, without any conversion.
            DateTime now = DateTime.Now;

            string text = string.Format("{0:D}時{1:D}分", date_time.Hour, date_time.Minute);
            if (now.Year != date_time.Year || now.Month != date_time.Month || now.Day != date_time.Day)
            {
                text = string.Format("{0:D}月{1:D}日 ", date_time.Month, date_time.Day) + text;
            }
            if (now.Year != date_time.Year)
            {
                text = string.Format("{0:D4}年", date_time.Year) + text;
            }

            return text;
        }

        /// <summary>
        /// 隠し用DateTime逆転値を取得する
        /// </summary>
        /// <param name="date_time">Date time.</param>
        /// <returns>Reverse date time.</returns>
        public string getReverseDate(DateTime date_time)
        {
            // Each field is subtracted from a bound and padded to a fixed width, so later instants
            // give smaller strings and an ascending text sort lists the newest first. For example,
            // month 3 gives 09, day 5 gives 27, hour 0 gives 24 and second 59 gives 01. The year
            // part stays four digits only for years up to 3000.
            string text =
                string.Format("{0:D04}{1:D02}{2:D02}{3:D02}{4:D02}{5:D02}",
                3000 - date_time.Year, 12 - date_time.Month, 32 - date_time.Day,
                24 - date_time.Hour, 60 - date_time.Minute, 60 - date_time.Second);
            return text;
        }
    }
}
