using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Zalvovex.WCFClientCommons.ExceptionsWCF;

namespace Zalvovex.WCFClientCommons
{
    /// <summary>
    /// Cliente de un servicio WCF de contrato T (pares Begin{Operacion}/End{Operacion}): llama a la operación por su
    /// nombre y devuelve el resultado, o la excepción, al callback en el contexto de sincronización del que llamó.
    /// </summary>
    public class ServiceClient<T> where T : class
    {
        /// <summary>
        /// Resultado de una llamada.
        /// </summary>
        public class ClientEventArgs : EventArgs
        {
            public ClientEventArgs(object returnValue, object userState)
            {
                ReturnValue = returnValue;
                UserState = userState;
            }

            /// <summary>
            /// El valor devuelto por la operación, o la excepción (FaultException…) si falló.
            /// </summary>
            public object ReturnValue { get; private set; }

            public object UserState { get; private set; }

            public R LoadResult<R>()
            {
                return (R)ReturnValue;
            }
        }

        /// <summary>
        /// Crea el canal con el servidor (lo asigna ServiceAccess).
        /// </summary>
        public static Func<T> ChannelFactory { get; set; }

        /// <summary>
        /// Conexión del usuario: viaja con cada llamada.
        /// </summary>
        public static string UserConnectionString { get; set; }

        /// <summary>
        /// Código del usuario: viaja con cada llamada.
        /// </summary>
        public static string UserCode { get; set; }

        public static void Begin(string operation, EventHandler<ClientEventArgs> callback)
        {
            Begin(operation, callback, null, new object[0]);
        }

        public static void Begin(string operation, EventHandler<ClientEventArgs> callback, object userState)
        {
            Begin(operation, callback, userState, new object[0]);
        }

        public static void Begin(string operation, EventHandler<ClientEventArgs> callback, object userState, params object[] args)
        {
            SynchronizationContext context = SynchronizationContext.Current;
            bool raised = false;
            args = args ?? new object[] { null };
            try
            {
                MethodInfo begin = findBegin(operation, args);
                MethodInfo end = typeof(T).GetMethod("End" + operation);
                if (begin == null || end == null)
                    throw new ServiceOperationNotFoundException(typeof(T), operation, args.Length);
                if (ChannelFactory == null)
                    throw new InvalidOperationException("No channel factory for " + typeof(T).Name);

                T channel = ChannelFactory();
                ParameterInfo[] parameters = begin.GetParameters();
                object[] beginArgs = new object[parameters.Length];
                for (int i = 0; i < args.Length; i++)
                    beginArgs[i] = convert(args[i], parameters[i].ParameterType);
                beginArgs[args.Length] = new AsyncCallback(ar =>
                {
                    object result;
                    try
                    {
                        result = end.Invoke(channel, new object[] { ar });
                    }
                    catch (TargetInvocationException e)
                    {
                        result = e.InnerException;
                    }
                    raised = true;
                    raise(context, callback, channel, new ClientEventArgs(result, userState));
                });
                beginArgs[args.Length + 1] = userState;

                using (new ServiceCallHeaders(UserConnectionString, UserCode))
                    begin.Invoke(channel, beginArgs);
            }
            catch (TargetInvocationException e)
            {
                // un canal que termina dentro de Begin llama allí al callback: lo que éste lance es de quien llamó a Begin
                if (raised)
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                raise(context, callback, null, new ClientEventArgs(e.InnerException, userState));
            }
            catch (Exception e)
            {
                raise(context, callback, null, new ClientEventArgs(e, userState));
            }
        }

        private static MethodInfo findBegin(string operation, object[] args)
        {
            return typeof(T).GetMethods()
                .Where(m => m.Name == "Begin" + operation && m.GetParameters().Length == args.Length + 2)
                .OrderByDescending(m => m.GetParameters().Take(args.Length).Select((p, i) => args[i] == null || p.ParameterType.IsInstanceOfType(args[i]) ? 1 : 0).Sum())
                .FirstOrDefault();
        }

        private static object convert(object value, Type type)
        {
            if (value == null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value))
                return value;
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsEnum)
                return Enum.ToObject(target, value);
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                return Convert.ChangeType(value, target);
            return value;
        }

        private static void raise(SynchronizationContext context, EventHandler<ClientEventArgs> callback, object sender, ClientEventArgs e)
        {
            if (callback == null)
                return;
            if (context != null)
                context.Post(state => callback(sender, e), null);
            else
                callback(sender, e);
        }
    }

    /// <summary>
    /// La conexión y el código del usuario de la llamada en curso, tal como viajan al servidor.
    /// </summary>
    public sealed class ServiceCallHeaders : IDisposable
    {
        private static readonly AsyncLocal<ServiceCallHeaders> current = new AsyncLocal<ServiceCallHeaders>();
        private readonly ServiceCallHeaders previous;

        public ServiceCallHeaders(string userConnectionString, string userCode)
        {
            UserConnectionString = userConnectionString;
            UserCode = userCode;
            previous = current.Value;
            current.Value = this;
        }

        public static ServiceCallHeaders Current
        {
            get { return current.Value; }
        }

        public string UserConnectionString { get; private set; }

        public string UserCode { get; private set; }

        public void Dispose()
        {
            current.Value = previous;
        }
    }
}
