/*
 * Generic lazy singleton base of the managers (Util namespace): the first read of Instance builds
 * the one T with new T() and then runs its Init once. Unlike ControlsBase<T> it has the Init hook
 * and no Depose; the two bases are kept side by side.
 */
namespace Util
{
    public class Singleton<T> where T : new()
    {
        /// <summary>
        /// 单例
        /// </summary>
        private static T m_instance = default(T);

        /// <summary>
        /// 同步锁
        /// </summary>
        private static readonly object m_lock = new object();

        /// <summary>
        /// 获取单例, 第一次读取时创建并调用Init。
        /// </summary>
        public static T Instance
        {
            get
            {
                if (m_instance == null)
                {
                    lock (m_lock)
                    {
                        if (m_instance == null)
                        {
                            T instance = new T();
                            // Stored before Init runs, so an Init that reads Instance gets this
                            // object instead of building a second one.
                            m_instance = instance;
                            Singleton<T> singleton = instance as Singleton<T>;
                            if (singleton != null)
                            {
                                singleton.Init();
                            }
                        }
                    }
                }
                return m_instance;
            }
        }

        /// <summary>
        /// 初始化, 创建单例后调用一次。A subclass that hides it with its own Init (new, not
        /// override) gets this empty one here and calls its own explicitly.
        /// </summary>
        protected virtual void Init()
        {
        }
    }
}
