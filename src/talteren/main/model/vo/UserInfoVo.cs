//===========================================================================
/// <summary>
/// 用户数据包
/// </summary>
namespace talteren.main.model.vo
{
    /// <summary>
    /// One row of the rank list, also used for the local player; UserInfoRankComparer orders rows
    /// by rank.
    /// </summary>
    public class UserInfoVo{

        public string id;
        public string name;
        public long score;
        public int rank;

        public UserInfoVo(){
        }

    }
}
