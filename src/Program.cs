/*
 * Configures and runs the web host: an EF Core context on SQLite from the "Default" connection
 * string, a memory cache, scoped repositories and services, and controllers that serialize with
 * Newtonsoft. After building, it sets the configuration and the HTTP context accessor on static
 * holders. It creates the schema when the database is absent. It then puts header sign-in ahead of
 * the controllers, so each request's user is set before any action runs.
 */
using DORDEBEX_Core;
using DORDEBEX_Core.BaseRepository;
using DORDEBEX_Core.Caches;
using DORDEBEX_IStockRepository;
using DORDEBEX_ISystemRepository;
using DORDEBEX_ISystemService;
using DORDEBEX_StockRepository;
using DORDEBEX_SystemRepository;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Serialization;
using ValvoTo;
using ValvoTo.SignIn;

var builder = WebApplication.CreateBuilder(args);
// Set before any service is built, so code without access to the container reads this same
// configuration.
AppSettings.Configuration = builder.Configuration;

builder.Services.AddDbContext<WarehouseDbContext>(options => options.UseSqlite(builder.Configuration.GetConnectionString("Default")));
// Resolves to the same scoped context instance, so repositories and the unit of work in one
// request share one change tracker and one SaveChanges.
builder.Services.AddScoped<IUnitOfWorkManage>(provider => provider.GetRequiredService<WarehouseDbContext>());
builder.Services.AddMemoryCache();
// A singleton, so cached entries outlive requests, and tests resolve this same instance from the
// root provider.
builder.Services.AddSingleton<ICacheService, MemoryCacheService>();
builder.Services.AddHttpContextAccessor();

// Scoped so each repository gets the request's context. Dt_RepairRepository is built with the task
// and stock repositories, so those two must stay registered.
builder.Services.AddScoped<IDt_RepairRepository, Dt_RepairRepository>();
builder.Services.AddScoped<ISys_CreateTaskRepository, Sys_CreateTaskRepository>();
builder.Services.AddScoped<IDt_StockInfoRepository, Dt_StockInfoRepository>();
builder.Services.AddScoped<ISys_UserRepository, Sys_UserRepository>();
builder.Services.AddScoped<IDt_palletRepository, Dt_palletRepository>();
builder.Services.AddScoped<ISys_TraycodeinfoRepository, Sys_TraycodeinfoRepository>();
builder.Services.AddScoped<ISys_DictionaryRepository, Sys_DictionaryRepository>();
builder.Services.AddScoped<ISys_DictionaryListRepository, Sys_DictionaryListRepository>();

builder.Services.AddScoped<IDt_RepairService, Dt_RepairService>();
builder.Services.AddScoped<IDt_palletService, Dt_palletService>();
builder.Services.AddScoped<ISys_TraycodeinfoService, Sys_TraycodeinfoService>();
builder.Services.AddScoped<ISys_DictionaryService, Sys_DictionaryService>();
builder.Services.AddScoped<ISys_DictionaryListService, Sys_DictionaryListService>();

// Names go out as the entities spell them.
builder.Services.AddControllers().AddNewtonsoftJson(options => options.SerializerSettings.ContractResolver = new DefaultContractResolver());

var app = builder.Build();
// One accessor serves every request because it reads the current request's context on each call.
App.HttpContextAccessor = app.Services.GetRequiredService<IHttpContextAccessor>();
// A scope is needed because the context is registered as scoped.
using (var scope = app.Services.CreateScope())
{
    // Builds the schema from the model only when the database does not exist. An existing file is
    // left as it is, so later model changes do not reach it.
    scope.ServiceProvider.GetRequiredService<WarehouseDbContext>().Database.EnsureCreated();
}

// Comes before MapControllers so that context.User is already set when the controller actions run.
app.UseHeaderSignIn();
app.MapControllers();
app.Run();
