/*
 * Maps a layout space of fixed width to device pixels, and stacks full-width areas from top to
 * bottom. The layout width is 720 on a portrait or square screen and 1280 on a landscape one.
 * updateCoordinate reads the screen size and derives the layout height and the scale, which
 * scalingRect and transformRect then apply. getAreaWH and getAreaH place each new area right below
 * the last one through _area_rect, getRect offsets positions into the current area, and
 * resetLayout starts the stack again at y 0.
 */
using UnityEngine;

namespace Weldaren
{
    public class Coordinate
    {
        protected const float _base_layout_width_v = 720f;
        protected const float _base_layout_width_h = 1280f;
        protected const float _base_layout_height = 1280f;

        public float _view_offset_x = 0f;
        public float _view_offset_y = 0f;
        public float _view_content_offset_y = 0f;

        protected float _device_screen_width = 720f;
        protected float _device_screen_height = 1280f;
        protected float _layout_width = 720f;
        protected float _layout_height = 1280f;
        public float _view_scale = 1f;

        Rect _area_rect = new Rect(0f, 0f, 0f, 0f);

        public Coordinate()
        {
            // Retina では、screenWidth と screenHeight には pixel の値が返ってくる。 
            this.updateCoordinate();
        }

        public void updateCoordinate()
        {
            this._device_screen_width = Screen.width;
            this._device_screen_height = Screen.height;

            float layout_width = _base_layout_width_v;
            if (_device_screen_width > _device_screen_height)
            {
                layout_width = _base_layout_width_h;
            }

            this._layout_width = layout_width;
            // The layout height keeps the screen's aspect ratio: a 1080x1920 portrait screen gives
            // width 720 and height 720 * 1920 / 1080 = 1280.
            this._layout_height = layout_width * _device_screen_height / _device_screen_width;

            // Pixels per layout unit, the same on both axes; in that example 1080 / 720 = 1.5.
            this._view_scale = _device_screen_width / layout_width;
        }

        public float getLayoutWidth()
        {
            return this._layout_width;
        }

        public float getLayoutHeight()
        {
            return this._layout_height;
        }

        public void resetLayout()
        {
            this._area_rect = new Rect(0f, 0f, 0f, 0f);
        }

        public void setAreaRect(Rect source)
        {
            this._area_rect = new Rect(source);
        }

        public Rect scalingRect(Rect rect)
        {
            // Position and size are all multiplied, so a layout rect at (10, 20, 100, 40) becomes
            // (15, 30, 150, 60) at scale 1.5.
            return new Rect()
            {
                x = rect.x * this._view_scale,
                y = rect.y * this._view_scale,
                width = rect.width * this._view_scale,
                height = rect.height * this._view_scale
            };
        }

        public Rect transformRect(Rect rect)
        {
            Rect rect_sc = this.scalingRect(rect);
            // The view offsets are in layout units, so they are scaled before being added to the
            // already scaled position.
            rect_sc.x += (this._view_offset_x * this._view_scale);
            rect_sc.y += (this._view_offset_y * this._view_scale);
            return rect_sc;
        }

        public Rect getAreaWH(float width, float height)
        {
            // Each area starts at x 0 directly below the previous one: after an area at y 100 with
            // height 50, the next starts at y 150. After resetLayout the first area starts at y 0.
            Rect area = new Rect(0f, this._area_rect.y + this._area_rect.height, width, height);
            this._area_rect = new Rect(area);
            return area;
        }

        public Rect getAreaH(float height)
        {
            // Takes the full layout width, which is 720 or 1280 depending on orientation.
            return this.getAreaWH(this._layout_width, height);
        }

        // Area 相対で指定した位置とサイズから、絶対座標の位置とサイズを返します。
        public Rect getRect(float x, float y, float width, float height)
        {
            // The result is still in layout units; no scale or view offset is applied here.
            Rect rect = new Rect(x, y, width, height);
            rect.x += this._area_rect.x;
            rect.y += this._area_rect.y;
            return rect;
        }
    }
}
