/*
 * Holds shared layout sizes: fields start as fixed base values, and the static constructor
 * multiplies nearly all of them by one device width factor before any view reads them. Most sizes
 * are scaled directly, the plan tile and content heights are first picked by device idiom, and the
 * carousel height is first picked by platform. The values never change after that, so every page
 * built from them scales by the same factor.
 */
using System;
using Xamarin.Forms;

namespace TelriZa.Views.Common
{
    public static class ViewMeasurements
    {
        /// <summary>
        /// These initializers are unscaled base values. They run before the static constructor
        /// body, which then overwrites them with scaled ones. ACTIVITY_INDIC_SIZE and
        /// PLAN_TILE_HEIGHT_TAB are never multiplied, so they keep their declared values.
        /// </summary>
        public static readonly double STATUS_BAR_HEIGTH = 44;
        public static readonly double NAV_BAR_HEIGTH = 44;
        public static readonly double HOME_HEIGHT = 34;
        public static readonly double BACK_BUTTON_SIZE = 44;
        public static readonly double LEFT_IMG_SIZE = 20;
        public static readonly double HEADER_HEIGHT = 156;
        public static readonly double ACTIVITY_INDIC_SIZE = 50;
        public static readonly double PAGE_MARGIN = 16;
        public static readonly double ONE_PAY_DEF_MARGIN = 18;
        public static readonly double RELATIVE_HEIGHT_SPACING = 10;
        public static readonly double HEIGHT_SPACING = 20;
        public static readonly float CORNER_RADIUS = 15;
        public static readonly double BUTTON_HEIGHT = 52;
        public static readonly int BUTTON_COR_RADIUS = 12;
        public static readonly double SEPERATOR_HEIGHT = 0.5;
        public static readonly double ENTRY_HEIGHT = 44;
        public static readonly double SETTINGS_TILE_HEIGHT = 68.5;
        public static readonly double OPT_TILE_WIDTH = 163.5;
        public static readonly double OPT_TILE_HEIGHT = 163.5;
        public static readonly double PLAN_TILE_WIDTH = 163.5;
        public static readonly double PLAN_TILE_HEIGHT = 172;
        public static readonly double PLAN_TILE_HEIGHT_TAB = 180;
        public static readonly double PLAN_CONT_HEIGHT = 360;
        public static readonly double CAL_ROW_HEIGHT = 60;
        public static readonly double CAL_COL_WIDTH = 53;
        public static readonly double CAL_DAY_HEIGHT = 36;
        public static readonly double CAL_DAY_WIDTH = 36;
        public static readonly double CAL_DAY_VIEW_WIDTH = 49;
        public static readonly float CAL_DAY_COR_RADIUS = 18;
        public static readonly double NOTIF_ROW_HEIGHT = 60;
        public static readonly double INFO_ROW_HEIGHT = 44;
        public static readonly int LIST_INFO_ROW_HEIGHT = 44;
        public static readonly double DEC_ROW_HEIGHT = 56;
        public static readonly double COLUMN_SPACING = 10;
        public static readonly double SQ_CONT_SIZE = 36;
        public static readonly double SQ_NOTIF_CONT_SIZE = 42;
        public static readonly double SQ_IMG_SIZE = 22;
        public static readonly double SQ_NOTIF_IMG_SIZE = 28;
        public static readonly double RIGHT_IMG_SIZE = 17;
        public static readonly float SQ_COR_RADIUS = 10;
        public static readonly double SV_IMG_SIZE = 25;
        public static readonly double CAROUSEL_VIEW_HEIGHT = 120;
        public static readonly double GIF_SIZE = 180;

        /// <summary>
        /// This runs once, on first access to any member, and reads
        /// Startup.Instance.DeviceWidthScaleFactor. So Startup.Instance must already be set up with
        /// its final factor before any view touches these sizes; a later change to the factor is
        /// never picked up.
        /// </summary>
        static ViewMeasurements()
        {
            STATUS_BAR_HEIGTH *= Startup.Instance.DeviceWidthScaleFactor;
            NAV_BAR_HEIGTH *= Startup.Instance.DeviceWidthScaleFactor;
            HOME_HEIGHT *= Startup.Instance.DeviceWidthScaleFactor;
            BACK_BUTTON_SIZE *= Startup.Instance.DeviceWidthScaleFactor;
            LEFT_IMG_SIZE *= Startup.Instance.DeviceWidthScaleFactor;
            HEADER_HEIGHT *= Startup.Instance.DeviceWidthScaleFactor;
            PAGE_MARGIN *= Startup.Instance.DeviceWidthScaleFactor;
            // The casts turn each scaled product back into the field's float or int type.
            CORNER_RADIUS = (float)(CORNER_RADIUS * Startup.Instance.DeviceWidthScaleFactor);
            RELATIVE_HEIGHT_SPACING *= Startup.Instance.DeviceWidthScaleFactor;
            HEIGHT_SPACING *= Startup.Instance.DeviceWidthScaleFactor;
            BUTTON_HEIGHT *= Startup.Instance.DeviceWidthScaleFactor;
            // Math.Round rounds midpoints to the even number. With a factor of 1.125, 12 becomes
            // 13.5, which rounds to 14.
            BUTTON_COR_RADIUS = (int)Math.Round(BUTTON_COR_RADIUS * Startup.Instance.DeviceWidthScaleFactor);
            SEPERATOR_HEIGHT *= Startup.Instance.DeviceWidthScaleFactor;
            OPT_TILE_HEIGHT *= Startup.Instance.DeviceWidthScaleFactor;
            OPT_TILE_WIDTH *= Startup.Instance.DeviceWidthScaleFactor;
            PLAN_TILE_WIDTH *= Startup.Instance.DeviceWidthScaleFactor;
            SETTINGS_TILE_HEIGHT *= Startup.Instance.DeviceWidthScaleFactor;

            // The base heights are copied into locals so a tablet value can replace them before
            // the single scaling step below.
            var planTileHeight = PLAN_TILE_HEIGHT;
            var contentHeight = PLAN_CONT_HEIGHT;

            // On a tablet, both the tile height and the content height take the tablet tile value.
            // With a factor of 1.0 that gives 180 for each, where a phone gets 172 and 360.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                planTileHeight = PLAN_TILE_HEIGHT_TAB;
                contentHeight = PLAN_TILE_HEIGHT_TAB;
            }

            // These are the only places the two plan fields are written, so each is scaled exactly
            // once, whichever idiom was chosen.
            PLAN_TILE_HEIGHT = planTileHeight * Startup.Instance.DeviceWidthScaleFactor;
            PLAN_CONT_HEIGHT = contentHeight * Startup.Instance.DeviceWidthScaleFactor;

            CAL_ROW_HEIGHT *= Startup.Instance.DeviceWidthScaleFactor;
            CAL_COL_WIDTH *= Startup.Instance.DeviceWidthScaleFactor;
            CAL_DAY_HEIGHT *= Startup.Instance.DeviceWidthScaleFactor;
            CAL_DAY_WIDTH *= Startup.Instance.DeviceWidthScaleFactor;
            CAL_DAY_VIEW_WIDTH *= Startup.Instance.DeviceWidthScaleFactor;
            CAL_DAY_COR_RADIUS = (float)(CAL_DAY_COR_RADIUS * Startup.Instance.DeviceWidthScaleFactor);
            NOTIF_ROW_HEIGHT *= Startup.Instance.DeviceWidthScaleFactor;
            SQ_NOTIF_CONT_SIZE *= Startup.Instance.DeviceWidthScaleFactor;
            SQ_NOTIF_IMG_SIZE *= Startup.Instance.DeviceWidthScaleFactor;
            // This integer row height is rounded like BUTTON_COR_RADIUS. With a factor of 1.2, 44
            // gives 52.8, which becomes 53.
            LIST_INFO_ROW_HEIGHT = (int)Math.Round(LIST_INFO_ROW_HEIGHT * Startup.Instance.DeviceWidthScaleFactor);
            INFO_ROW_HEIGHT *= Startup.Instance.DeviceWidthScaleFactor;
            DEC_ROW_HEIGHT *= Startup.Instance.DeviceWidthScaleFactor;
            COLUMN_SPACING *= Startup.Instance.DeviceWidthScaleFactor;
            SQ_CONT_SIZE *= Startup.Instance.DeviceWidthScaleFactor;
            SQ_IMG_SIZE *= Startup.Instance.DeviceWidthScaleFactor;
            SV_IMG_SIZE *= Startup.Instance.DeviceWidthScaleFactor;
            RIGHT_IMG_SIZE *= Startup.Instance.DeviceWidthScaleFactor;
            SQ_COR_RADIUS = (float)(SQ_COR_RADIUS * Startup.Instance.DeviceWidthScaleFactor);
            ONE_PAY_DEF_MARGIN *= Startup.Instance.DeviceWidthScaleFactor;

            // On Android the base carousel height is replaced before scaling rather than after, so
            // Android ends at 130 times the factor. This assignment has to stay ahead of the
            // multiplication below.
            if (Device.RuntimePlatform == Device.Android)
            {
                CAROUSEL_VIEW_HEIGHT = 130;
            }

            // This runs on every platform, so each one scales whichever base value it has: 120, or
            // 130 on Android.
            CAROUSEL_VIEW_HEIGHT *= Startup.Instance.DeviceWidthScaleFactor;
            GIF_SIZE *= Startup.Instance.DeviceWidthScaleFactor;
            ENTRY_HEIGHT *= Startup.Instance.DeviceWidthScaleFactor;
        }
    }
}
