/*
 * Provides one shared, lazily created instance that owns the client's module configuration.
 * InitialLoad must run before ModConf is read, because ModConf stays null until then. Each call
 * adds TLS 1.1 and 1.2 to the enabled protocols and reloads the config file into a new
 * ModuleConfig.
 */
using Evnevo.INVWebApi.Client.ComDef;
using System;
using System.Net;

namespace Evnevo.INVWebApi.Client.Env
{
    internal class EnvFacade
    {
        private static readonly object _lockHandle = new Object();

        private EnvFacade()
        {
        }

        // 一度だけの初期化でいい場合と、HTTPリクエストごとに初期化しなおす場合は楽してsingleton
        public static EnvFacade Inst
        {
            get
            {
                // Double-checked lock: the inner test stops two threads that both passed the outer
                // one from creating two instances, and the volatile field lets other threads see
                // the finished object.
                if (_instance == null)
                {
                    lock (_lockHandle)
                    {
                        if (_instance == null)
                        {
                            _instance = new EnvFacade();
                        }
                    }
                }
                return _instance;
            }
        }

        private static volatile EnvFacade _instance;

        public ModuleConfig ModConf { get; private set; }

        //***************Client.config読込見込み

        public void InitialLoad()
        {
            // The flags are OR-ed into the current value, so protocols that were already enabled
            // stay enabled.
            ServicePointManager.SecurityProtocol =
                SecurityProtocolType.Tls11 |
                SecurityProtocolType.Tls12 |
                ServicePointManager.SecurityProtocol;

            //外部コンフィグファイル読込
            ModConf = new ModuleConfig();

            // ModConf がnullの時は共通デフォルトの設定を内包しておく*********************
            ModConf.Load("Evnevo.INVWebApi.Client.config");

        }

    }
}
