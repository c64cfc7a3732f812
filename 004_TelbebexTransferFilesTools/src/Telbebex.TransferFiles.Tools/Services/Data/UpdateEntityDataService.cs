/*
 * Copies the values of properties marked with attribute T from newObject onto oldObject, matching
 * them by name. It does nothing when the runtime types differ, unless ignoreType is set or
 * oldObject is a Castle proxy whose base type is newObject's type.
 */
using Castle.DynamicProxy;
using System.Linq;


namespace Telbebex.TransferFiles.Tools.Services.Data
{
    public class UpdateEntityDataService
    {
        public static void UpdateEntityData<T>(object oldObject, object newObject, bool ignoreType = false)
        {
            // проверка дали класовете съвпадат
            if (!ignoreType && oldObject.GetType() != newObject.GetType())
            {
                // A Castle proxy's type derives from the entity class, so its base type is
                // compared instead.
                if (
                        oldObject is not IProxyTargetAccessor proxy || proxy.GetType().BaseType != newObject.GetType()
                    )
                {
                    return;
                }
            }

            var oldProps = oldObject.GetType().GetProperties()
                .Where(p => p.GetCustomAttributes(typeof(T), false).Length > 0)
                .ToList();

            var newProps = newObject.GetType().GetProperties()
                .Where(p => p.GetCustomAttributes(typeof(T), false).Length > 0)
                .ToList();

            // A property marked on only one side is skipped.
            foreach (var prop in oldProps.Where(p => newProps.Any(n => n.Name == p.Name)))
            {
                prop.SetValue(oldObject, newProps.FirstOrDefault(p => p.Name == prop.Name).GetValue(newObject));
            }
        }
    }
}
