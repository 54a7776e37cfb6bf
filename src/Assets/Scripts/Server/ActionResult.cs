/*
 * Response container filled by the actions; it adds only constructors to ActionParam.
 */
using System;

namespace Assets.Scripts.Server
{
	/// <summary>
	/// 解包返回基础类
	/// </summary>
	public class ActionResult : ActionParam
    {
		public ActionResult()
        {
        }

        public ActionResult(Object value) : base(value)
        {

        }
    }
}
