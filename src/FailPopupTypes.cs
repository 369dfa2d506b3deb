/// <summary>
/// Five failure popup kinds; each stores as its declaration index, SERV 0 to G_P 4.
/// </summary>
public enum FailPopupTypes
{
	SERV,
	FB,
	TWITTER,
	INET,
	G_P
}
