/*
 * MessagePack payload for rescued people: their count, a StateOfRecovered value and a hunger
 * percentage as a float under keys 0 to 2. None of these values are range-checked.
 */
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.User.Recover
{
    [MessagePackObject]
    public struct RescuedPeopleInfo
    {
        [Key(0)] public readonly int PeopleAmount;
        [Key(1)] public readonly StateOfRecovered StateOfRecovered;
        [Key(2)] public readonly float HungerPercentage;

        [SerializationConstructor]
        public RescuedPeopleInfo(int peopleAmount, StateOfRecovered stateOfRecovered, float hungerPercentage)
        {
            PeopleAmount = peopleAmount;
            StateOfRecovered = stateOfRecovered;
            HungerPercentage = hungerPercentage;
        }
    }
}
