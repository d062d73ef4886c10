/*
 * Lists four profile-read outcomes; READ_SUCCESS is zero, the enum's default value.
 */
namespace game
{
    public enum READ_PROFILE_RESULT
    {
        READ_SUCCESS, FILE_NOT_FOUND, HASH_NOT_FOUND, HASH_DOES_NOT_MATCH,
    };

}
