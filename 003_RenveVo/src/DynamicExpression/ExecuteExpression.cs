/*
 * A parameterless delegate that returns a value of type R.
 */
namespace RenveVo.DynamicExpression
{
    public delegate R ExecuteExpression<R>();
}
