/*
 * Shows a privacy-policy text in a UI Text label, with the studio name and contact e-mail filled
 * into a fixed template. The template is a composite format string: {0} takes the studio name and
 * {1} the contact e-mail. Start fills it from StudioSettings.Instance, and the public overload
 * lets a caller supply both values directly; whichever Set call runs last decides the shown text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPrivacyPolicy : MonoBehaviour
{
#region Fields

    /// <summary>
    /// Cached after the first successful lookup so later Set() calls reuse it.
    /// </summary>
    StudioSettings settings;

    /// <summary>
    /// Receives the formatted policy; both Set overloads assign to it.
    /// </summary>
    [SerializeField] Text label;

    /// <summary>
    /// Verbatim template passed to string.Format by both Set overloads. {0} appears twice, in the
    /// opening section and in the contact line, and {1} once, right after the second {0}. Any
    /// literal brace added to this text has to be doubled, or string.Format throws FormatException.
    /// The leading and trailing blank lines are part of the string and show as empty space above
    /// and below the text.
    /// </summary>
    string privacyPolicy = @"

By accessing our App or placing your order with us you are agreeing to the following Privacy Policy. Effective as of: February 8 th , 2018.

1. Introduction

(1) {0} (“Company” or “We”) respects your privacy and are committed to protecting it through our compliance with this policy. We are also committed to protecting your privacy in accordance with the principles laid out in the applicable legislation. This policy describes the types of information we may collect from you or that you may provide when you use or play our games (our “Service” or “App”) and our practices for collecting, using, maintaining, protecting, and disclosing that information. This policy applies to information we collect: (a) on this App; and (b) in email, text, and other electronic messages between you and this App. This policy does not apply to any information collected by: (a) us offline or through any other means, including on any other website or application operated by Company or any third party (including our affiliates or subsidiaries); and (b) any third party, including through any application or content that may link to or be accessible from or in the App.

(2) Please read this policy carefully to understand our policies and practices regarding your information and how we will treat it. If you do not agree with our policies and practices, your choice is not to use our Service. By accessing or using this Service, you agree to this privacy policy. This policy may change from time to time. Your continued use of this Service after we make changes is deemed to be acceptance of those changes, so please check the policy periodically for updates.

(3) Our Service is not intended for children under 13 years of age. No one under age 13 may provide any information to the App. We do not knowingly collect Personal Information from children under 13. If you are under 13 and unless your consent is given or authorized by the holder of your parental responsibility in accordance with applicable law, do not use or provide any information on this App or on or through any of its features, use any of the interactive or public comment features of this Service or provide any information about yourself to us. If you believe we might have any information from or about anyone under 13, please contact us at the e-mail at the bottom of this Privacy Policy.

2. Information We Collect About You and How We Collect It

(1) We may collect several types of information from and about users of our App, including information: (a) by which you may be personally identified, such as your third party store username, Facebook User ID, name and e-mail address (“Personal Information”); (b) that is about you but individually does not identify you; and/or (c) about your internet connection, the equipment you use to access our App and usage details.

(2) We collect this information: (a) directly from you when you provide it to us; (b) automatically as you navigate through the site. Information collected automatically may include usage details, location, and information collected through cookies, web beacons, and other tracking technologies.

(3) We may also collect information provided by third parties.

3. Information You Provide to Us.

(1) The information we collect on or through our App may include: (a) information that you provide by filling in forms on our App, including information provided at the time of registering to use our App, requesting services or report a problem with our Service; (b) records and copies of your correspondence (including email addresses and voice call details), if you contact us; (c) Details of transactions you carry out through our App, as you may be required to provide financial information; (d) your response to surveys we may ask you to complete.

(2) You may be entitled to register with our Service by using an application authentication option (such as Facebook Connect) to create an account within our Service. We may also offer you the option to complete a profile that is available to other users of the Service, which may include an image, username or other personal information.

(3) We may also receive Personal Information that you provide when you place an order within our Services and the order is processed by another party, such as the applicable game store. Such Personal Information may include billing and payment information.

(4) You may provide information to be published or displayed (“Posted”) on public areas you access through the Service (collectively, “User Contributions”). Your User Contributions are Posted and transmitted to others at your own risk. Please be aware that no security measures are perfect or impenetrable. Additionally, we cannot control the actions of third parties with whom you may choose to share your User Contributions. Therefore, you acknowledge and agree that your User Contributions will be publicly available and viewed by third parties.

4. Information We Collect Through Automatic Data Collection Technologies.

(1) As you navigate through and interact with our App, we may use automatic data collection technologies to collect certain information about your equipment, interactions with the Services, and patterns, including: (a) details of your visits to our App, including traffic data, location data, and other communication data and the resources that you access and use on the App; and (b) information about your computer and internet connection, including your IP address, operating system, and device type.

(2) The information we collect through automatic data collection technologies may include Personal Information, or we may maintain it or associate it with Personal Information we collect or receive from third parties. It helps us to improve our Service, including by enabling us to estimate our audience size and usage patterns and store information about users’ preferences.

(3) The technologies we use for this automatic data collection may include: (a) Cookies (or browser cookies). A cookie is a small file placed on the hard drive of your computer. You may refuse to accept browser cookies by activating the appropriate setting on your browser. However, if you select this setting you may be unable to access certain parts of our App. Unless you have adjusted your browser setting so that it will refuse cookies, our system will issue cookies when you direct your browser to our App. (b) Flash Cookies. Certain features of our App may use local stored objects (or Flash cookies) to collect and store information about your preferences and navigation to, from, and on our App. Flash cookies are not managed by the same browser settings as are used for browser cookies. (c) Web Beacons. Pages of our App and our e-mails may contain small electronic files known as web beacons (also referred to as clear gifs, pixel tags, and single-pixel gifs) that permit the Company, for example, to count users who have visited those pages or opened an email and for other related App. (c) Tracking Pixels. Certain features of our App may use tracking pixels to allows Us to advertise more efficiently by excluding certain users from promotional content or delivering advertisements on other websites. (d) Google Analytics and Other Similar Services. We may use Google Analytics and other similar services that use cookies to help Us analyze how users interact with our Service and improve your experience in it.

5. Third-Party Use of Cookies and Other Tracking Technologies

(1) Some content or applications, including advertisements, on the App are served by third-parties, including advertisers, ad networks and servers, content providers, and application providers. These third parties may use cookies or other tracking technologies to collect information about you when you use our App. The information they collect may be associated with your Personal Information or they may collect information, including Personal Information, about your online activities over time and across different websites and other online services.

(2) We do not control these third parties’ tracking technologies or how they may be used. If you have any questions about an advertisement or other targeted content, you should contact the responsible provider directly.

6. How We Use Your Information

(1) We use information that we collect about you or that you provide to us, including any Personal Information: (a) to present our Service and its contents to you; (b) to provide you with information, products, or services that you request from us; (c) to fulfill any other purpose for which you provide it; (d) to perform and develop services, deliveries, payments and products in connection with our Service; (e) to carry out our obligations and enforce our rights arising from any contracts entered into between you and us, including for billing, collection, bookkeeping, support and marketing; (f) to notify you about changes to our App or any products or services we offer or provide through it; (g) to develop our App and provide better services; (h) to enable user-to-user communications; (i) to deliver and target advertising; (j) in any other way we may describe when you provide the information; and (k) for any other purpose with your consent.

(2) We may also use your information to contact you about our own and third parties’ goods and services that may be of interest to you. If you do not want us to use your information in this way, please contact us at the e-mail at the bottom of this Privacy Policy.

(3) We will keep your Personal Information in our possession for the period necessary for the fulfillment of our collection purposes, as provided in Section 6 (1) above.

7. Disclosure of Your Information

(1) We may disclose aggregated information about our users, and information that does not identify any individual, without restriction.

(2) We may disclose Personal Information that we collect or you provide as described in this privacy policy: (a) to our subsidiaries, affiliates and related companies; (b) to contractors, service providers, and other third parties we use to support our business, including, but not limited to firms for payment processing, developing, operations, sales, support, data analysis and marketing; (c) to a buyer or other successor in the event of a merger, divestiture, restructuring, reorganization, dissolution, or other sale or transfer of some or all of Company’s assets, whether as a going concern or as part of bankruptcy, liquidation, or similar proceeding, in which Personal Information held by Company about our App users is among the assets transferred; (d) to fulfill the purpose for which you provide it; (e) for any other purpose disclosed by us when you provide the information; or (f) with your consent.

(3) We may also disclose your Personal Information: (a) to comply with any court order, law, or legal process, including to respond to any legal duty, government or regulatory request; (b) to enforce or apply any other agreements, including but not limited to for billing and collection purposes; (c) if we believe disclosure is necessary or appropriate to protect the rights, property, or safety of the Company, our customers, or others, including but not limited to exchanging information with other companies and organizations for the purposes of fraud protection and credit risk reduction.

(4) You understand and agree that the Personal Information collected may be transferred to third countries, as some third parties supporting our business may be located in these countries. Please note that some countries may not offer the same type of protection and privacy for Personal Information provided.

8. Choices About How We Use and Disclose Your Information

(1) We strive to provide you with choices regarding the Personal Information you provide to us. We have created mechanisms to provide you with the following control over your information:

(a) Tracking Technologies and Advertising. You can set your browser to refuse all or some browser cookies, or to alert you when cookies are being sent. If you disable or refuse cookies, please note that some parts of this site may then be inaccessible or not function properly.

(2) We do not control third parties’ collection or use of your information to serve interest-based advertising. However, these third parties may provide you with ways to choose not to have your information collected or used in this way.

9. Your Privacy Rights

(1) Certain jurisdictions may permit certain users of our App to withdraw its consent to this Privacy Policy. To make such a request, please send an email to the e-mail address at the bottom of this Privacy Policy. Please note that by withdrawing of your consent to this Privacy Policy you will not be able to use the App or use our services. We will process such request in accordance with the applicable law.

(2) You may send us an email at the e-mail address at the bottom of this Privacy Policy to request access to, object, correct or delete any Personal Information that you have provided to us, as well as obtain restriction of processing in the cases provided by the application. However, we reserve the right to not accommodate a request to change information if we believe the change would violate any law or legal requirement or cause the information to be incorrect.

(3) In case of any inobservance with our legal requirements and duties, you have the right to file a complaint before the applicable data protection authority.

10. Data Security

(1) The safety and security of your information also depends on you. Where we have given you a password for access to certain parts of our App, you are responsible for keeping this password confidential. We require you not to share your password and login details with anyone.

(2) Unfortunately, the transmission of information via the internet is not completely secure. Although we do our best to protect your Personal Information, we cannot guarantee the security of your Personal Information transmitted to our App. Unless otherwise provided in the applicable legislation, any transmission of Personal Information is at your own risk.

11. Privacy Policies of Linked Sites and Apps

Our Services may contain links to third-party websites or applications. We are not responsible for the privacy practices or the content of such third parties. Please note that, once you leave our Service or App, third parties’ privacy policies will apply to any information collected. If you have any questions about how these other websites or applications use your information, you should review their policies and contact them directly.

12. Changes to Our Privacy Policy

It is our policy to post any changes we make to our privacy policy on this page. If we make material changes to how we treat our users’ Personal Information, we will notify you by updating our Privacy Policy on the App. Any changes will be automatically effective after 30 days of update on the App. You are responsible for periodically visiting our App and this privacy policy to check for any changes.

13. Contact Information

To ask questions or comment about this privacy policy and our privacy practices, contact us at: {0} {1}

 ";

    #endregion



    /// <summary>
    /// Fills the label once the object starts, using the shared settings. If the other overload ran
    /// before this, its text is replaced here whenever settings are available.
    /// </summary>
    void Start()
    {
        Set();
    }

    /// <summary>
    /// Looks up StudioSettings.Instance only while nothing is cached. If the lookup still gives
    /// nothing, the method returns early and the label keeps whatever text it already had, so the
    /// raw template with its {0} and {1} is never shown by this path.
    /// </summary>
    public void Set()
    {
        if (!settings) settings = StudioSettings.Instance;
        if (!settings) return;

        // Name fills {0} and ContactEmail fills {1}; the argument order must match the placeholder
        // numbers.
        label.text = string.Format(privacyPolicy, settings.Name, settings.ContactEmail);
    }
    /// <summary>
    /// Takes the values directly and skips StudioSettings entirely. It writes the label with no
    /// early return, so a caller can fill the text even when no settings instance exists. The
    /// colour tag in the log is rich text for the Unity console.
    /// </summary>
    public void Set(string studioName,string studioContactEmail)
    {
        Debug.LogFormat("<color=magenta> UIPrivacyPolicy.Set({0}, {1}) </color>",studioName,studioContactEmail);
        // Same placeholder mapping as the other overload: studioName goes into {0} and
        // studioContactEmail into {1}.
        label.text = string.Format(privacyPolicy, studioName, studioContactEmail);
    }


}
