namespace GoogleMobileAds.Api
{
        /// <summary>
        /// The ad position.
        /// </summary>
        public enum AdPosition
        {
                /// <summary>
                /// Positions an ad at the top of the container
                /// </summary>
                Top,

                /// <summary>
                /// Positions an ad at the bottom of the container
                /// </summary>
                Bottom,

                /// <summary>
                /// Positions an ad at the top left of the container
                /// </summary>
                TopLeft,

                /// <summary>
                /// Positions an ad at the top right of the container
                /// </summary>
                TopRight,

                /// <summary>
                /// Positions an ad at the bottom left of the container
                /// </summary>
                BottomLeft,

                /// <summary>
                /// Positions an ad at the bottom right of the container
                /// </summary>
                BottomRight,

                /// <summary>
                /// Positions an ad in the center of the container
                /// </summary>
                Center
        }
}
