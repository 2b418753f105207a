using System.Collections.Generic;
namespace MelmeTia.ApplicationService.Models
{
    /// <summary>
    /// Request body for creating box package numbers; the snake_case property names are the field
    /// names sent to the API.
    /// </summary>
    public class CreateBoxPackageNoParams
    {
        /// <summary>
        /// 创建数量
        /// </summary>
        public int create_qty { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public List<string> branch_nos { get; set; }
        /// <summary>
        /// 操作员编号
        /// </summary>
        public string oper_id { get; set; }
    }
}
