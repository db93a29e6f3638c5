/*
 * Byte outcomes of a party request: 0 when the request was sent, and 1 to 6 for the other named
 * cases.
 */
namespace GameCommonLibrary.MessagePackContent.User.Party
{
    public enum PartyRequestStatus : byte
    {
        RequestHasBeenSent = 0,

        UserAlreadyInTheParty = 1,

        UserIsAbsentInTheWorld = 2,

        PartyDoesNotExist = 3,

        YouCantAddYourself = 4,

        YouRemovedYourself = 5,

        PartyWasDeleted = 6
    }
}
