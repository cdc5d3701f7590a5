/*
 * Orders UserInfoVo rows by ascending rank by subtracting y's rank from x's.
 */
using System.Collections.Generic;
using talteren.main.model.vo;

public class UserInfoRankComparer : IComparer<UserInfoVo>
{
	public UserInfoRankComparer ()
	{
	}

	public int Compare(UserInfoVo x, UserInfoVo y){
		return x.rank - y.rank;
	}
}
