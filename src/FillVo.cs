/*
 * Copies one leaderboard entry or one player profile out of a string-keyed dictionary into the
 * given value object, reading the "rank", "score", "pid" and "name" keys.
 */
using System;
using System.Collections.Generic;
using com.talnonia.srank.api;

public class FillVo{
    /**
     * 分数【排名/分数/玩家ID】 
     */
    public static void To_XScore(IDictionary<string, object> data,IXScore vo){
        object rank;
        data.TryGetValue("rank",out rank);
        object score;
        data.TryGetValue("score",out score);
        object pid;
        data.TryGetValue("pid",out pid);

        vo.rank = Convert.ToInt32(rank);
        // score has to be boxed as a long: the unboxing cast throws on an int, on any other type
        // or on a missing key. A missing rank becomes 0.
        vo.score = (long)score;
        vo.userID = (string)pid;
    }

    /**
     * 玩家【玩家ID/玩家昵称】 
     */
    public static void To_XUserProfile(IDictionary<string,Object> data, IXUserProfile vo){
        object id;
        data.TryGetValue("pid",out id);
        object name;
        data.TryGetValue("name",out name);
        
        vo.id = (string)id;
        vo.userName = (string)name;
    }
}
