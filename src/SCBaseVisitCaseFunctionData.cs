/*
 * Tracks the visitors inside one visit case. EnterCase admits visitors up to the case's maxCount
 * and shows each one on a slot UI. ExitCase removes them and reports the case's praise for their
 * type.
 */
using System.Collections.Generic;

namespace SCFunction
{
    //参观柜功能：有位置时顾客进去看一会儿，头像显示在柜子上；出来时得到展柜对其群体的评价
    public class SCBaseVisitCaseFunctionData : SCBaseFunctionData
    {
        public StoreInsideCaseEntityData caseEtyDA;
        private List<StoreVisitorEntity> visitorList = new List<StoreVisitorEntity>();
        private StoreCaseVisitorSlotUI slotUI;

        //柜子最多容纳maxCount位顾客
        public bool EnterCase(StoreVisitorEntity visitorEty)
        {
            if (visitorList.Count >= caseEtyDA.cVO.maxCount)
                return false;
            // The slot UI is made on the first entry, attached to the case's item UI, and reused
            // after that.
            if (slotUI == null)
            {
                slotUI = StoreCaseVisitorSlotUI.GetNewEntity();
                slotUI.SetParent(caseEtyDA.itemUI.transfrom);
            }
            visitorList.Add(visitorEty);
            slotUI.AddVisitor(visitorEty.data);
            return true;
        }

        public float GetVisitTime()
        {
            return GameConst.VISIT_CASE_TIME;
        }

        public Dictionary<string, int> ExitCase(StoreVisitorEntity visitorEty)
        {
            // Null means the visitor was not inside; an empty dictionary means no praise is set
            // for their type.
            if (!visitorList.Remove(visitorEty))
                return null;
            slotUI.RemoveVisitor(visitorEty.data);
            Dictionary<string, int> dic = new Dictionary<string, int>();
            int praise;
            if (caseEtyDA.cVO.audFeedback.TryGetValue(visitorEty.visitorType, out praise))
                dic.Add("addPraise", praise);
            return dic;
        }
    }
}
