/// <summary>
/// Stand-in for the product's hidden string table, which is not part of this code. Every member
/// returns its own key (nameof), not the text it hides; input that should meet a hidden string
/// carries that key.
/// </summary>
public static class Strings
{
    /// <summary>
    /// Unlike every other member, i56 is a method, though like them it returns its own name.
    /// </summary>
    public static string i56()
    {
        return nameof(i56);
    }

    /// <summary>
    /// Each value comes from nameof, so renaming a member changes the string it returns, and any
    /// input carrying the old key stops matching it.
    /// </summary>
    public static string DefaultSubject => nameof(DefaultSubject);
    /// <summary>
    /// Program uses this as the default mailbox URI, so without --mailbox the in-memory root
    /// folder's Uri is the text RootFolderUri and Inbox becomes RootFolderUri/Inbox.
    /// </summary>
    public static string RootFolderUri => nameof(RootFolderUri);
    public static string i36C4 => nameof(i36C4);
    public static string i397F => nameof(i397F);
    public static string i4504 => nameof(i4504);
    public static string i4624 => nameof(i4624);
    public static string i4640 => nameof(i4640);
    public static string i46A1 => nameof(i46A1);
    public static string i46AC => nameof(i46AC);
    public static string i46BC => nameof(i46BC);
    public static string i46C1 => nameof(i46C1);
    public static string i46E1 => nameof(i46E1);
    /// <summary>
    /// Program maps --import calendar to i46E8 and --import personal to i46ED, so the form receives
    /// these keys as its import type.
    /// </summary>
    public static string i46E8 => nameof(i46E8);
    public static string i46ED => nameof(i46ED);
    public static string i46F1 => nameof(i46F1);
    public static string i46F2 => nameof(i46F2);
    public static string i46FD => nameof(i46FD);
    public static string i4709 => nameof(i4709);
    public static string i4715 => nameof(i4715);
    public static string i4734 => nameof(i4734);
    public static string i4751 => nameof(i4751);
    public static string i4756 => nameof(i4756);
    public static string i4797 => nameof(i4797);
    public static string i47BE => nameof(i47BE);
    public static string i4917 => nameof(i4917);
    public static string i499D => nameof(i499D);
    public static string i4EE6 => nameof(i4EE6);
    public static string i4F4A => nameof(i4F4A);
    public static string i529B => nameof(i529B);
    public static string i5423 => nameof(i5423);
    public static string i5497 => nameof(i5497);
    public static string i54EA => nameof(i54EA);
    public static string i5610 => nameof(i5610);
    public static string i5611 => nameof(i5611);
    public static string i5707 => nameof(i5707);
    public static string i5A54 => nameof(i5A54);
    public static string i5D80 => nameof(i5D80);
    public static string i5DD7 => nameof(i5DD7);
    public static string i5E24 => nameof(i5E24);
    public static string i5E48 => nameof(i5E48);
}
