/*
 * Holds the UI textures as public fields and fills them from Unity Resources folders by asset
 * name. Constructing the object loads nothing, so every field is null until init() runs, and
 * callers then read the fields directly. Each load is independent of the others, so the order of
 * the lines in init() has no effect on the result.
 */
using System;

namespace Weldaren
{
    /// <summary>
    /// A plain class with no base type, so it is created with new rather than added to a
    /// GameObject, and its public fields can also be overwritten by any caller after init().
    /// </summary>
    public class WeldarenResource
    {
        // --------------------------
        //   Resource
        // --------------------------
        public UnityEngine.Texture2D _texture_bg_chat_l;
        /// <summary>
        /// Declaration order here differs from load order in init(). A new texture needs both a
        /// field and a load line; a field with no load line stays null and nothing reports it.
        /// </summary>
        public UnityEngine.Texture2D _texture_bg_chat_line;
        public UnityEngine.Texture2D _texture_bg_chat_r;
        public UnityEngine.Texture2D _texture_bg_left_menu_l;
        public UnityEngine.Texture2D _texture_bg_left_menu_line;
        public UnityEngine.Texture2D _texture_bg_left_menu_r;
        public UnityEngine.Texture2D _texture_bg_main_l;
        public UnityEngine.Texture2D _texture_bg_main_line;
        public UnityEngine.Texture2D _texture_bg_main_r;
        public UnityEngine.Texture2D _texture_bg_right_menu_l;
        public UnityEngine.Texture2D _texture_bg_right_menu_line;
        public UnityEngine.Texture2D _texture_bg_right_menu_r;
        public UnityEngine.Texture2D _texture_bubble_left;
        public UnityEngine.Texture2D _texture_bubble_left_root;
        public UnityEngine.Texture2D _texture_bubble_left_cmp;
        public UnityEngine.Texture2D _texture_bubble_right;
        public UnityEngine.Texture2D _texture_bubble_right_root;
        public UnityEngine.Texture2D _texture_bubble_right_cmp;
        public UnityEngine.Texture2D _texture_button_blue_l;
        public UnityEngine.Texture2D _texture_button_blue_m;
        public UnityEngine.Texture2D _texture_button_blue_r;
        public UnityEngine.Texture2D _texture_button_gray_l;
        public UnityEngine.Texture2D _texture_button_gray_m;
        public UnityEngine.Texture2D _texture_button_gray_r;
        public UnityEngine.Texture2D _texture_button_image;
        public UnityEngine.Texture2D _texture_button_position;
        public UnityEngine.Texture2D _texture_button_stamp;
        public UnityEngine.Texture2D _texture_chat_date_label_m;
        public UnityEngine.Texture2D _texture_chat_date_label_r;
        public UnityEngine.Texture2D _texture_chat_icon_g;
        public UnityEngine.Texture2D _texture_chat_icon_g_box;
        public UnityEngine.Texture2D _texture_chat_icon_p;
        public UnityEngine.Texture2D _texture_chat_icon_p_box;
        public UnityEngine.Texture2D _texture_checkbox_off;
        public UnityEngine.Texture2D _texture_checkbox_on;
        public UnityEngine.Texture2D _texture_hint_bg;
        public UnityEngine.Texture2D _texture_icon_about;
        public UnityEngine.Texture2D _texture_icon_chat;
        public UnityEngine.Texture2D _texture_icon_exit;
        public UnityEngine.Texture2D _texture_icon_friend;
        public UnityEngine.Texture2D _texture_icon_help;
        public UnityEngine.Texture2D _texture_icon_home;
        public UnityEngine.Texture2D _texture_icon_home_new;
        public UnityEngine.Texture2D _texture_icon_home_new2;
        public UnityEngine.Texture2D _texture_icon_settings;
        public UnityEngine.Texture2D _texture_icon_timeline;
        public UnityEngine.Texture2D _texture_input_panel_base;
        public UnityEngine.Texture2D _texture_item_bg;
        public UnityEngine.Texture2D _texture_left_menu_profile_bg;
        public UnityEngine.Texture2D _texture_like_bg_l;
        public UnityEngine.Texture2D _texture_like_bg_m;
        public UnityEngine.Texture2D _texture_like_bg_r;
        public UnityEngine.Texture2D _texture_mask_icon;
        public UnityEngine.Texture2D _texture_mask_chat_icon;
        public UnityEngine.Texture2D _texture_mask_profile_icon;
        public UnityEngine.Texture2D _texture_mask_profile_image_1a;
        public UnityEngine.Texture2D _texture_mask_profile_image_1b;
        public UnityEngine.Texture2D _texture_mask_profile_image_1c;
        public UnityEngine.Texture2D _texture_mask_profile_image_2a;
        public UnityEngine.Texture2D _texture_mask_profile_image_2c;
        public UnityEngine.Texture2D _texture_mask_profile_image_3a;
        public UnityEngine.Texture2D _texture_mask_profile_image_3b;
        public UnityEngine.Texture2D _texture_mask_profile_image_3c;
        public UnityEngine.Texture2D _texture_menu_button_bg;
        public UnityEngine.Texture2D _texture_menu_button_bg_a;
        public UnityEngine.Texture2D _texture_menu_button_mark_next;
        public UnityEngine.Texture2D _texture_menu_button_separator;
        public UnityEngine.Texture2D _texture_navigation_bar_l;
        public UnityEngine.Texture2D _texture_navigation_bar_m;
        public UnityEngine.Texture2D _texture_navigation_bar_r;
        public UnityEngine.Texture2D _texture_navigation_button_back;
        public UnityEngine.Texture2D _texture_navigation_button_base;
        public UnityEngine.Texture2D _texture_navigation_button_cancel;
        public UnityEngine.Texture2D _texture_navigation_button_chat;
        public UnityEngine.Texture2D _texture_navigation_button_exit;
        public UnityEngine.Texture2D _texture_navigation_button_friend;
        public UnityEngine.Texture2D _texture_navigation_button_left;
        public UnityEngine.Texture2D _texture_navigation_button_plus;
        public UnityEngine.Texture2D _texture_search_box_handlens;
        public UnityEngine.Texture2D _texture_search_box_l;
        public UnityEngine.Texture2D _texture_search_box_m;
        public UnityEngine.Texture2D _texture_search_box_r;
        public UnityEngine.Texture2D _texture_section_title;
        public UnityEngine.Texture2D _texture_section_title_icon;
        public UnityEngine.Texture2D _texture_shadow_down;
        public UnityEngine.Texture2D _texture_shadow_up;
        public UnityEngine.Texture2D _texture_shadow_left;
        public UnityEngine.Texture2D _texture_shadow_right;
        public UnityEngine.Texture2D _texture_shadow_lc;
        public UnityEngine.Texture2D _texture_shadow_rc;
        public UnityEngine.Texture2D _texture_timeline_button_comment;
        public UnityEngine.Texture2D _texture_timeline_button_like;
        public UnityEngine.Texture2D _texture_bg;
        public UnityEngine.Texture2D _texture_round_e;
        public UnityEngine.Texture2D _texture_round_f;
        public UnityEngine.Texture2D _texture_round_azure;

        /// <summary>
        /// Creating the object does no work; all loading cost is paid in init(), which Unity
        /// requires to be called from the main thread because it uses Resources.Load.
        /// </summary>
        public WeldarenResource()
        {

        }

        /// <summary>
        /// Loads each texture from a Resources folder by name. The asset names are the field names
        /// with a "weldaren_" prefix, apart from the white background and the three round textures.
        /// Resources.Load returns null when no asset has that name, and a null cast gives a null
        /// field with no error, so a misspelled or missing asset only shows up later when that
        /// texture is drawn. Calling init() again reloads every field.
        /// </summary>
        public void init()
        {
            // Resource
            _texture_bg_chat_l = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_bg_chat_l");
            // The explicit cast throws InvalidCastException if the asset found under a name is not
            // a Texture2D, such as a sprite sheet imported as another type or a prefab or audio
            // clip with the same name in any Resources folder; Resources.Load without a type
            // argument does not filter by type. Each call is synchronous, so init() blocks until
            // every texture is loaded.
            _texture_bg_chat_line = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_bg_chat_line");
            _texture_bg_chat_r = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_bg_chat_r");

            // Same suffix scheme as the chat background just above: _l, _line and _r names, each
            // loaded separately, so a missing one leaves only that field null.
            _texture_bg_main_l = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_bg_main_l");
            _texture_bg_main_line = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_bg_main_line");
            _texture_bg_main_r = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_bg_main_r");

            // The side menu backgrounds repeat the _l, _line, _r names; the left and right sets
            // are separate assets and do not share textures.
            _texture_bg_left_menu_l = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_bg_left_menu_l");
            _texture_bg_left_menu_line = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_bg_left_menu_line");
            _texture_bg_left_menu_r = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_bg_left_menu_r");

            _texture_bg_right_menu_l = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_bg_right_menu_l");
            _texture_bg_right_menu_line = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_bg_right_menu_line");
            _texture_bg_right_menu_r = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_bg_right_menu_r");

            // The navigation bar uses _m instead of _line for its middle name; the string must
            // match that suffix exactly or the field stays null.
            _texture_navigation_bar_l = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_navigation_bar_l");
            _texture_navigation_bar_m = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_navigation_bar_m");
            _texture_navigation_bar_r = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_navigation_bar_r");

            // Each navigation button is its own asset; adding one means a field, a load line and
            // an asset with the matching "weldaren_navigation_button_" name.
            _texture_navigation_button_back = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_navigation_button_back");
            _texture_navigation_button_left = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_navigation_button_left");
            _texture_navigation_button_cancel = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_navigation_button_cancel");
            _texture_navigation_button_friend = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_navigation_button_friend");
            _texture_navigation_button_chat = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_navigation_button_chat");
            _texture_navigation_button_plus = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_navigation_button_plus");
            _texture_navigation_button_exit = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_navigation_button_exit");
            _texture_navigation_button_base = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_navigation_button_base");

            // Title and its icon are loaded as two separate textures, so either can be replaced
            // without the other.
            _texture_section_title = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_section_title");
            _texture_section_title_icon = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_section_title_icon");

            // Four edge shadows plus the _lc and _rc variants; each is a separate load, so one can
            // be null while the others load.
            _texture_shadow_down = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_shadow_down");
            _texture_shadow_up = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_shadow_up");
            _texture_shadow_left = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_shadow_left");
            _texture_shadow_right = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_shadow_right");
            _texture_shadow_lc = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_shadow_lc");
            _texture_shadow_rc = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_shadow_rc");

            // home_new2 is loaded before home_new, the reverse of declaration order; neither load
            // depends on the other.
            _texture_icon_home_new2 = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_icon_home_new2");
            _texture_icon_home_new = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_icon_home_new");

            // Menu icons; a null here is not detected until the icon is drawn.
            _texture_icon_home = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_icon_home");
            _texture_icon_friend = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_icon_friend");
            _texture_icon_chat = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_icon_chat");
            _texture_icon_timeline = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_icon_timeline");
            _texture_icon_settings = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_icon_settings");
            _texture_icon_exit = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_icon_exit");
            _texture_icon_help = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_icon_help");
            _texture_icon_about = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_icon_about");

            // Mask textures are loaded like any other texture; nothing here checks their size or
            // format.
            _texture_mask_icon = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_mask_icon");
            _texture_mask_chat_icon = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_mask_chat_icon");

            _texture_mask_profile_icon = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_mask_profile_icon");
            // The profile image masks use a number and letter suffix, and the loaded names match
            // the declared fields one to one; another suffix needs both a new field and a new load
            // line.
            _texture_mask_profile_image_1a = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_mask_profile_image_1a");
            _texture_mask_profile_image_1b = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_mask_profile_image_1b");
            _texture_mask_profile_image_1c = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_mask_profile_image_1c");
            _texture_mask_profile_image_2a = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_mask_profile_image_2a");
            _texture_mask_profile_image_2c = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_mask_profile_image_2c");
            _texture_mask_profile_image_3a = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_mask_profile_image_3a");
            _texture_mask_profile_image_3b = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_mask_profile_image_3b");
            _texture_mask_profile_image_3c = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_mask_profile_image_3c");

            // Single texture with no _l/_m/_r variants.
            _texture_left_menu_profile_bg = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_left_menu_profile_bg");

            // Like background in three names with the _m middle suffix, unlike the _line suffix of
            // the backgrounds above.
            _texture_like_bg_l = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_like_bg_l");
            _texture_like_bg_m = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_like_bg_m");
            _texture_like_bg_r = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_like_bg_r");

            // The _a variant is a separate asset, not derived from menu_button_bg.
            _texture_menu_button_bg = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_menu_button_bg");
            _texture_menu_button_bg_a = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_menu_button_bg_a");
            _texture_menu_button_mark_next = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_menu_button_mark_next");
            _texture_menu_button_separator = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_menu_button_separator");

            // Two single background textures, loaded independently of the menu and item code that
            // draws them.
            _texture_item_bg = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_item_bg");
            _texture_hint_bg = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_hint_bg");

            // Left and right bubble sets each have three names: the plain name, _root and _cmp.
            // Both sides must be present for either side to draw fully.
            _texture_bubble_left = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_bubble_left");
            _texture_bubble_left_root = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_bubble_left_root");
            _texture_bubble_left_cmp = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_bubble_left_cmp");
            _texture_bubble_right = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_bubble_right");
            _texture_bubble_right_root = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_bubble_right_root");
            _texture_bubble_right_cmp = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_bubble_right_cmp");

            // The _p and _g icons each pair with a _box texture loaded on the next line.
            _texture_chat_icon_p = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_chat_icon_p");
            _texture_chat_icon_p_box = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_chat_icon_p_box");
            _texture_chat_icon_g = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_chat_icon_g");
            _texture_chat_icon_g_box = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_chat_icon_g_box");

            // The date label has only _m and _r names; there is no _l load, and no field for one.
            _texture_chat_date_label_m = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_chat_date_label_m");
            _texture_chat_date_label_r = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_chat_date_label_r");

            // Both checkbox states load separately, so a missing one leaves only that state null.
            _texture_checkbox_off = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_checkbox_off");
            _texture_checkbox_on = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_checkbox_on");

            // The search box loads the handlens icon plus the _l, _m, _r parts.
            _texture_search_box_handlens = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_search_box_handlens");
            _texture_search_box_l = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_search_box_l");
            _texture_search_box_m = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_search_box_m");
            _texture_search_box_r = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_search_box_r");

            // Blue and gray buttons use matching _l, _m, _r names; swapping color means choosing
            // the other set of three fields.
            _texture_button_blue_l = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_button_blue_l");
            _texture_button_blue_m = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_button_blue_m");
            _texture_button_blue_r = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_button_blue_r");

            _texture_button_gray_l = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_button_gray_l");
            _texture_button_gray_m = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_button_gray_m");
            _texture_button_gray_r = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_button_gray_r");

            // Single-image buttons with no left, middle or right parts.
            _texture_button_position = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_button_position");
            _texture_button_image = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_button_image");
            _texture_button_stamp = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_button_stamp");

            // Loaded like the other single textures.
            _texture_input_panel_base = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_input_panel_base");

            // Timeline comment and like buttons are loaded apart from the like background pieces
            // above.
            _texture_timeline_button_comment = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_timeline_button_comment");
            _texture_timeline_button_like = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_timeline_button_like");

            // The field name differs from the asset name: _texture_bg is loaded from
            // "weldaren_white_bg". Searching for one name will not find the other.
            _texture_bg = (UnityEngine.Texture2D)UnityEngine.Resources.Load("weldaren_white_bg");

            // These three names have no "weldaren_" prefix. Renaming or moving these assets to
            // match the others means changing these strings too.
            _texture_round_azure = (UnityEngine.Texture2D)UnityEngine.Resources.Load("round_azure");
            // Same unprefixed naming as round_azure just above, so these too fall outside any
            // search for "weldaren_" names.
            _texture_round_e = (UnityEngine.Texture2D)UnityEngine.Resources.Load("round_e");
            _texture_round_f = (UnityEngine.Texture2D)UnityEngine.Resources.Load("round_f");
        }
    }
}
