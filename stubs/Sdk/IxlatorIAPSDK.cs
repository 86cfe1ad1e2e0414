// Stand-in for the ads, billing, leaderboard and sharing SDK: each call prints one line with its
// arguments. There is no ad network, so no video is ever fetched. Billing answers unpaid: only a
// test's own call (PaidProducts) makes a product paid.
using System;
using System.Collections.Generic;

namespace TallaFen.Tools.IAP
{
    public delegate void delstartAudioCallBack();

    public delegate void delfinishAudioCallBack();

    public delegate void delpushadcloseCallBack();

    public delegate void delpushadshowCallBack();

    public delegate void delfinshRewardedVedioCallBack(string adtag);

    public delegate void delnotfinshRewardedVedioCallBack(string adtag);

    public delegate void delpurchaseCallBack(string productId, bool success);

    public static class IxlatorIAPSDK
    {
        private static delstartAudioCallBack sStartAudio;
        private static delfinishAudioCallBack sFinishAudio;
        private static delpurchaseCallBack sPurchase;

        private static void Print(string call, params object[] arguments)
        {
            Console.WriteLine("[sdk] " + call + "(" + string.Join(", ", arguments) + ")");
        }

        /// <summary>
        /// For tests only: the products that the store answers paid.
        /// </summary>
        internal static HashSet<string> PaidProducts { get; } = new HashSet<string>();

        public static void setAudioCallBack(string objName, delstartAudioCallBack start, delfinishAudioCallBack finish)
        {
            Print("setAudioCallBack", objName);
            sStartAudio = start;
            sFinishAudio = finish;
        }

        public static void setPushADCallBack(string objName, delpushadcloseCallBack close, delpushadshowCallBack show)
        {
            Print("setPushADCallBack", objName);
        }

        public static void setIncentivizedVedioCallBack(string objName, delfinshRewardedVedioCallBack finish, delnotfinshRewardedVedioCallBack notFinish)
        {
            Print("setIncentivizedVedioCallBack", objName);
        }

        public static void setPurchaseCallBack(delpurchaseCallBack callBack)
        {
            Print("setPurchaseCallBack");
            sPurchase = callBack;
        }

        /// <summary>
        /// Answers at once through the purchase callback: failed unless a test marked it paid.
        /// </summary>
        public static void purchaseProduct(string productId)
        {
            Print("purchaseProduct", productId);
            if (sPurchase != null)
            {
                sPurchase(productId, PaidProducts.Contains(productId));
            }
        }

        /// <summary>
        /// Answers each paid product through the purchase callback; unpaid, nothing is restored.
        /// </summary>
        public static void restorePurchase()
        {
            Print("restorePurchase");
            foreach (string productId in PaidProducts)
            {
                if (sPurchase != null)
                {
                    sPurchase(productId, true);
                }
            }
        }

        public static void initBannerAndInterstitial(int position)
        {
            Print("initBannerAndInterstitial", position);
        }

        public static void showBanner()
        {
            Print("showBanner");
        }

        public static void hideBanner()
        {
            Print("hideBanner");
        }

        public static void removeBanner()
        {
            Print("removeBanner");
        }

        public static bool ifSucFetchNormalVideo()
        {
            Print("ifSucFetchNormalVideo");
            return false;
        }

        public static void fetchNormalVideo()
        {
            Print("fetchNormalVideo");
        }

        public static void showNormalVideo()
        {
            Print("showNormalVideo");
            PlayAd();
        }

        public static void showBigAd()
        {
            Print("showBigAd");
            PlayAd();
        }

        public static void addBigAd()
        {
            Print("addBigAd");
        }

        public static void showIRate()
        {
            Print("showIRate");
        }

        public static void showRateApp(string appPackage, string appId)
        {
            Print("showRateApp", appPackage, appId);
        }

        public static void authenticateLocalPlayer()
        {
            Print("authenticateLocalPlayer");
        }

        public static void showLeaderboard(string leaderboardId)
        {
            Print("showLeaderboard", leaderboardId);
        }

        public static void submitScoreToCatagory(int score, string category)
        {
            Print("submitScoreToCatagory", score, category);
        }

        public static void dianZan()
        {
            Print("dianZan");
        }

        public static void twitterFollow()
        {
            Print("twitterFollow");
        }

        public static void emailTo(string address, string subject)
        {
            Print("emailTo", address, subject);
        }

        public static void shareApp(string text, string imagePath, string appPackage, string appId)
        {
            Print("shareApp", text, imagePath, appPackage, appId);
        }

        public static void setTestFunc2(string parameters)
        {
            Print("setTestFunc2", parameters);
        }

        /// <summary>
        /// The game's audio is muted for the ad through the registered callbacks.
        /// </summary>
        private static void PlayAd()
        {
            if (sStartAudio != null)
            {
                sStartAudio();
            }
            if (sFinishAudio != null)
            {
                sFinishAudio();
            }
        }
    }
}
