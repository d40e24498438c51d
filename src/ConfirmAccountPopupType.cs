/// <summary>
/// Kinds of confirm-account popup: link, unlink, or load an existing account.
/// </summary>
public enum ConfirmAccountPopupType
{
	LinkAccount,
	UnLinkAccount,
	LoadExisting
}
