// Stands in for the cross-promotion advert server. It is a plain stand-in: the server can't be
// reached from here, so no advert is ever downloaded and none is offered.
public class IASConnect {
	public static bool has_downloaded_adverts = false;

	public static bool simpleAdvert(bool option){
		return false;
	}
}
