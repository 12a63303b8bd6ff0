/*
 * Screen-scale helpers that compare the current screen with a portrait 16:9 reference that is ten
 * units tall and 5.625 units wide. Widths are rescaled by the ratio of the current width in units
 * to the reference width. The boundary properties map viewport fractions to world coordinates
 * through the main camera.
 */
using UnityEngine;

namespace Assets.Scripts.Constants
{
    public static class ScaleConstant
    {
        /// <summary>
        /// CurrentScreenRatio is height over width, so this value describes a portrait screen.
        /// </summary>
        public const float StandardScreenRatio = 16f / 9f;
        public const float StandardScreenHeightUnit = 10f;
        public const float StandardScreenWidthUnit = 5.625f;

        public const float CurrentScreenHeightUnit = 10f;
        /// <summary>
        /// Static field initializers read the screen size once, when the class is first used. For
        /// example, a 1536x2048 portrait screen gives 10/2048*1536 = 7.5.
        /// </summary>
        public static float CurrentScreenWidthUnit =
            CurrentScreenHeightUnit / Screen.height * Screen.width;
        public static float CurrentScreenRatio = (float) Screen.height / Screen.width;

        public const float SpeedScale = 1000;
        public const int PixelPerUnit = 100;

        public const float LayerSortingScale = -5f;

        /// <summary>
        /// On that 7.5-wide screen, 5.625 is 100% of the reference width and maps to 7.5, while 1
        /// maps to 1/5.625*7.5 ≈ 1.33.
        /// </summary>
        public static float StandardUnitToCurrentUnit(float width)
        {
            var standardPercentage = width / StandardScreenWidthUnit;
            return CurrentScreenWidthUnit * standardPercentage;
        }

        public static float GetSpriteStandardScale(SpriteRenderer render)
        {
            // An exact 16:9 portrait screen returns 1 without doing the division.
            if (Mathf.Approximately(CurrentScreenRatio, StandardScreenRatio))
            {
                return 1;
            }

            // The sprite width cancels out, so the result is CurrentScreenWidthUnit / 5.625 for
            // any sprite, e.g. 7.5 / 5.625 ≈ 1.33.
            var spritePercentage = render.bounds.size.x / StandardScreenWidthUnit;
            var widthScale = CurrentScreenWidthUnit * spritePercentage;
            return widthScale / render.bounds.size.x;
        }

        public static float GetSpriteHeightUnit(SpriteRenderer render)
        {
            return render.bounds.size.y;
        }

        public static float GetSpriteWidthUnit(SpriteRenderer render)
        {
            return render.bounds.size.x;
        }

        public static Vector3 CenterScreenCoordinate
        {
            get { return Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0)); }
        }

        public static float LeftVisableBoundryXCoordinate
        {
            get { return Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0)).x; }
        }

        public static float RightVisableBoundryXCoordinate
        {
            get { return Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0)).x; }
        }

        public static float FromScreenWidthPecentageToXCoordinate(float widthPercentage)
        {
            return Camera.main.ViewportToWorldPoint(new Vector3(widthPercentage, 0, 0)).x;
        }

        public static float FromScreenHeightPecentageToYCoordinate(float heightPercentage)
        {
            return Camera.main.ViewportToWorldPoint(new Vector3(0, heightPercentage, 0)).y;
        }

        public static class AspectioRatio
        {
            public const float FourToThree = 4f/3;
            public const float ThreeToTwo = 3f/2;
            public const float SixteenToTen = 16f/10;
            public const float FiveToThree = 5f/3;
            public const float SixteenToNine = 16f/9;
        }
    }
}
