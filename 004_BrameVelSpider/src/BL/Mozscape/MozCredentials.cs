namespace BrameVel.BL.Mozscape
{
    /// <summary>
    /// A Moz account's access ID and secret key; calls are signed with them.
    /// </summary>
    public class MozCredentials
    {
        public string AccessID;
        public string SecretKey;

        public string GetAccessID()
        {
            return AccessID;
        }

        public void SetAccessID(string accessId)
        {
            AccessID = accessId;
        }

        public string GetSecretKey()
        {
            return SecretKey;
        }

        public void SetSecretKey(string secretKey)
        {
            SecretKey = secretKey;
        }
    }
}
