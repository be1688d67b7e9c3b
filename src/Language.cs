/// <summary>
/// Sixteen language choices with explicit values 0 to 15, so reordering the source never changes a
/// stored number.
/// </summary>
public enum Language
{
    English = 0,
    Portuguese = 1,
    ChineseSimplified = 2,
    ChineseTraditional = 3,
    German = 4,
    French = 5,
    Italian = 6,
    Spanish = 7,
    Turkish = 8,
    Russian = 9,
    Polish = 10,
    Thai = 11,
    Korean = 12,
    Japanese = 13,
    MOOD = 14,
    Ukraine = 15
}
