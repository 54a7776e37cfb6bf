/// <summary>
/// Holds one item's general, vehicle and gift-pack data as plain settable auto-properties, with no
/// logic or validation. Every value is whatever a caller last assigned.
/// </summary>
public class ItemBaseInfo
    {
        /// <summary>
        /// The empty constructor leaves each property at its default: zero for numbers, false for
        /// flags, null for strings.
        /// </summary>
        public ItemBaseInfo()
        {

        }

        // 物品ID
        public int ItemID
        {
            set;get;
        }
        // 类型
        public int ItemType
        {
            set;get;
        }
        // 名称
        public string Name
        {
            set;get;
        }
        /// <summary>
        /// Strings stay null until assigned, so code reading any string property here must handle
        /// null.
        /// </summary>
        public string HeadID
        {
            set;get;
        }
        public string MaxHeadID
        {
            set;get;
        }

        // 描述
        public string Desc
        {
            set;get;
        }

        // 物品级别
        public int Lv
        {
            set;get;
        }

        // 物品数量
        public int Num
        {
            set;get;
        }

        // 物品价格
        public float SalePrice
        {
            // The setter has no range check, so negative or zero prices are stored as given.
            set;get;
        }
        // 物品再销售可买
        public bool EnableSale
        {
            set;get;
        }
        // 物品评价
        public string Evaluation
        {
            set;get;
        }
        // 排序号
        public int SeqNO
        {
            set;get;
        }
        // 附加属性
        public string AttrType
        {
            set;get;
        }

        // 物品是车辆
        public bool IsCar
        {
            // IsCar and IsPack are independent flags; no setter checks the other, so both can be
            // true together.
            set;get;
        }
        // 车辆可以被选择
        public bool CarIsActive
        {
            set;get;
        }
        // 车辆能力的类型
        public string CarEnergyType
        {
            set;get;
        }
        // 车辆特性
        public string CarIdentity
        {
            set;get;
        }
        // 车辆构造材料
        public string CarMaterial
        {
            set;get;
        }
        // 车辆基础速度
        public int CarSpeed
        {
            set;get;
        }
        // 车辆横向移动速度
        public int CarMoveHorizontalSpeed
        {
            set;get;
        }
        // 车辆能力UltSkillLifeTime
        public int CarUltSkillLifeTime
        {
            set;get;
        }
        // 车辆所有人的角色ID
        public string CarOwnerHeadID
        {
            set;get;
        }
        // 车辆所有人的角色名称
        public string CarOwnerName
        {
            set;get;
        }
        // 物品是礼包
        public bool IsPack
        {
            set;get;
        }
        // 礼包物品。物品ID=1#数量=2
        public string PackItems
        {
            // Kept as raw text; nothing in this class splits or validates the entries.
            set;get;
        }
    }
