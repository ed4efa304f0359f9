// Stand-in for the event service the app calls: builds the web app with a fresh in-memory store.
using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;

namespace QuarolorService
{
    public static class QuarolorServer
    {
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                Args = args,
                ContentRootPath = AppContext.BaseDirectory
            });
            if (!args.Any(a => a.StartsWith("--urls")))
            {
                builder.WebHost.UseUrls("http://127.0.0.1:5080");
            }
            builder.Services.AddSingleton(Store.Load(Path.Combine(AppContext.BaseDirectory, "seed.json")));
            var app = builder.Build();
            Endpoints.Map(app);
            return app;
        }
    }
}
