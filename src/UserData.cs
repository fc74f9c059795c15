/*
 * Plain field holder for an email, a storage plan and a pro flag.
 */
namespace ViewPoint
{
    internal class UserData
    {
        public string Email;

        public int StoragePlan;

        public bool ViewPointPro;
    }
}
