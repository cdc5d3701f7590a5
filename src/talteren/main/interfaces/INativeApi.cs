/*
 * Native hooks for showing an alert described by a NotifyVo and opening the evaluate page.
 */
using talteren.main.model.vo;
using UnityEngine;

namespace talteren.main.interfaces{
    public interface INativeApi
    {
        void alert(NotifyVo vo);

        void showEvaluatePage();
    }
}
