namespace GoogleMobileAds.Api
{
        /// <summary>
        /// Allows you to set the gender of the user. If you are an advertiser make
        /// sure to respect the user's privacy.
        /// </summary>
        public enum Gender
        {
                /// <summary>
                /// The gender is unknown.
                /// </summary>
                Unknown,

                /// <summary>
                /// The user is male.
                /// </summary>
                Male,

                /// <summary>
                /// The user is female.
                /// </summary>
                Female
        }
}
