/*
 * Stored link between one employee and one department.
 */
using SQLite;

namespace FieldSheet.Models
{
    public class AssigneeEmployeeDepartmentAssociation
 {
  public AssigneeEmployeeDepartmentAssociation()
  {
  }
  public AssigneeEmployeeDepartmentAssociation(int employeeId, string departmentCode)
  {
   EmployeeId = employeeId;
   DepartmentCode = departmentCode;
  }

  /// <summary>
  /// A read-only key that joins both parts; for example, employee 12 and department D1 give
  /// "12|D1".
  /// </summary>
  [PrimaryKey]
  public string PrimaryKey 
  { 
   get 
   {
    return EmployeeId.ToString() + "|" + DepartmentCode;
   }
  } 

  public int EmployeeId { get; set; }
  public string DepartmentCode { get; set; }
 }
}
