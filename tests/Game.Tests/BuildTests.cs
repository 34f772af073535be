/*
 * [build] tests: what the first commit's own code does without the game running: the JSON reader
 * and colour helpers, TrySafe, the product-ID tables, PostParameter and the Model classes' text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using EvriRen;
using UnityEngine;
using Xunit;

public class UtilTests
{
	[Fact]
	public void ParseJsonKeepsNumbersAndTextUnderTheLastPropertyName()
	{
		Dictionary<string, object> values = EvriRen.Util.parseJson("{\"a\":1,\"b\":{\"c\":\"x\",\"d\":2.5,\"e\":true,\"f\":null},\"g\":12345678901}");

		Assert.Equal(new[] { "a", "c", "d", "g" }, values.Keys);
		Assert.Equal(1, values["a"]);
		Assert.Equal("x", values["c"]);
		Assert.Equal(2.5, values["d"]);
		Assert.Equal(12345678901L, values["g"]);
	}

	[Fact]
	public void ParseJsonThrowsOnARepeatedKey()
	{
		Assert.Throws<ArgumentException>(() => EvriRen.Util.parseJson("{\"a\":1,\"b\":{\"a\":2}}"));
		Assert.Throws<ArgumentException>(() => EvriRen.Util.parseJson("{\"a\":[1,2]}"));
	}

	[Fact]
	public void ColorToHexWritesRgbWithoutAlpha()
	{
		Assert.Equal("FF8000", EvriRen.Util.colorToHex(new Color32(255, 128, 0, 7)));
		Assert.Equal("0A0B0C", EvriRen.Util.colorToHex(new Color32(10, 11, 12, 255)));
	}

	[Fact]
	public void HexToColorReadsRgbAndAlphaOnlyAtEightDigits()
	{
		foreach (string hex in new[] { "#FF8000", "0xFF8000", "FF8000" })
		{
			Color color = EvriRen.Util.hexToColor(hex);
			Assert.Equal(1f, color.r, 4);
			Assert.Equal(128 / 255f, color.g, 4);
			Assert.Equal(0f, color.b, 4);
			Assert.Equal(1f, color.a, 4);
		}
		Assert.Equal(128 / 255f, EvriRen.Util.hexToColor("#FF800080").a, 4);
		Assert.Equal(1f, EvriRen.Util.hexToColor("#FF80008").a, 4);
	}
}

public class TrySafeTests
{
	[Fact]
	public void TryStopsAtTheFirstAttemptThatDoesNotThrow()
	{
		int attempts = 0;
		Assert.True(TrySafe.Try(() => { if (++attempts < 3) throw new InvalidOperationException(); }));
		Assert.Equal(3, attempts);
	}

	[Fact]
	public void TryGivesUpAfterFiveThrowingAttempts()
	{
		int attempts = 0;
		Assert.False(TrySafe.Try(() => { ++attempts; throw new InvalidOperationException(); }));
		Assert.Equal(5, attempts);
	}
}

public class ProductIdTests
{
	static IEnumerable<Purchaser.IAPProduct> Products()
	{
		return Enumerable.Range(0, (int)Purchaser.IAPProduct.NUMBER_OF_PRODUCTS).Select(i => (Purchaser.IAPProduct)i);
	}

	[Fact]
	public void EveryProductHasOneStoreIdOnIosAndroidAndThePurchaserTable()
	{
		IAPIOSDesc ios = new IAPIOSDesc();
		IAPAndroidDesc android = new IAPAndroidDesc();
		foreach (Purchaser.IAPProduct product in Products())
		{
			string id = Purchaser.IAPProductDesc.GetPurchaseID(product);
			Assert.Equal(id, ios.GetMarketID(product));
			Assert.Equal(id, android.GetMarketID(product));
			Assert.Equal(product, ios.GetProduct(id));
			Assert.Equal(product, Purchaser.IAPProductDesc.GetProductByPurchaseID(id));
		}
		Assert.Equal(20, Products().Select(p => ios.GetMarketID(p)).Distinct().Count());
		Assert.Equal("zombie.gem.01", ios.GetMarketID(Purchaser.IAPProduct.GEM_01));
		Assert.Equal("zombie.package.grow02", ios.GetMarketID(Purchaser.IAPProduct.PACKAGE_GROW02));
		Assert.Equal("zombie.gold.01", android.GetMarketID(Purchaser.IAPProduct.PACKAGE_GOLD));
	}

	[Fact]
	public void OneStoreIdsAreTheirOwnNumbersAndMapBack()
	{
		IAP.IAPOneStoreDesc onestore = new IAP.IAPOneStoreDesc();
		foreach (Purchaser.IAPProduct product in Products())
		{
			string id = onestore.GetMarketID(product);
			Assert.Matches("^09100[0-9]{5}$", id);
			Assert.Equal(product, onestore.GetProduct(id));
		}
		Assert.Equal(20, Products().Select(p => onestore.GetMarketID(p)).Distinct().Count());
		Assert.Equal("0910067307", onestore.GetMarketID(Purchaser.IAPProduct.GEM_01));
		Assert.Equal("0910067317", onestore.GetMarketID(Purchaser.IAPProduct.PACKAGE_GROW01));
		Assert.Equal("0910067594", onestore.GetMarketID(Purchaser.IAPProduct.PACKAGE_GOLD));
	}

	[Fact]
	public void AnUnknownProductOrIdThrowsExceptOnAndroidWhichGivesEmpty()
	{
		Purchaser.IAPProduct none = Purchaser.IAPProduct.NUMBER_OF_PRODUCTS;
		Assert.Throws<ArgumentException>(() => new IAPIOSDesc().GetMarketID(none));
		Assert.Throws<ArgumentException>(() => new IAP.IAPOneStoreDesc().GetMarketID(none));
		Assert.Throws<ArgumentException>(() => Purchaser.IAPProductDesc.GetPurchaseID(none));
		Assert.Equal(string.Empty, new IAPAndroidDesc().GetMarketID(none));

		Assert.Throws<ArgumentException>(() => new IAPIOSDesc().GetProduct("Zombie.gem.01"));
		Assert.Throws<ArgumentException>(() => Purchaser.IAPProductDesc.GetProductByPurchaseID("Zombie.gem.01"));
		Assert.Throws<ArgumentException>(() => new IAP.IAPOneStoreDesc().GetProduct("910067307"));
	}
}

public class PostParameterTests
{
	[Fact]
	public void MakeRequestPostsOneJsonObjectWithTheAppFieldsFirst()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();

		HttpListener server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
		try
		{
			DataManager.instance.UniqueID = "user-1";
			PostParameter parameter = new PostParameter();
			parameter.addValue("score", 120);
			parameter.addValue("name", "hero");

			Task<HttpListenerContext> request = server.GetContextAsync();
			parameter.MakeRequest("http://game.invalid/api/log");
			Assert.True(request.Wait(10000));

			HttpListenerRequest received = request.Result.Request;
			Assert.Equal("POST", received.HttpMethod);
			Assert.Equal("/api/log", received.Url.AbsolutePath);
			Assert.StartsWith("application/json", received.ContentType);
			Assert.Equal("{\"app\":\"zombieshooter\",\"os\":\"and\",\"AppVersion\":\"" + Application.version + "\",\"uuid\":\"user-1\",\"score\":120,\"name\":\"hero\"}",
				new StreamReader(received.InputStream).ReadToEnd());
			request.Result.Response.Close();
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
			server.Stop();
			Engine.Shutdown();
		}
	}
}

public class ModelTextTests
{
	[Fact]
	public void StatusAndErrorWriteAHeaderAndOneLinePerField()
	{
		Model.IAP.Status status = new Model.IAP.Status();
		status.code = "0";
		status.message = "ok";
		Assert.Equal("[Status]\ncode: 0\nmessage: ok\n", status.ToString());

		Model.IAP.Error error = new Model.IAP.Error();
		error.requestId = "r1";
		error.errorCode = "E2";
		error.errorMessage = "failed";
		Assert.Equal("[Error]\nrequestId: r1\nerrorCode: E2\nerrorMessage: failed\n", error.ToString());
	}

	[Fact]
	public void ResponseAppendsItsResultAfterABlankLineOnlyWhenPresent()
	{
		Model.IAP.Response response = new Model.IAP.Response();
		response.api_version = "1.0";
		response.identifier = "id";
		response.method = "verify";
		string head = "[Response]\napi_version: 1.0\nidentifier: id\nmethod: verify\n";
		Assert.Equal(head, response.ToString());

		response.result = new Model.IAP.Result();
		Assert.Equal(head + "\n" + response.result.ToString(), response.ToString());
	}

	[Fact]
	public void VerifyReceiptAppendsEachProductInOrder()
	{
		Model.IAP.VerifyReceipt receipt = new Model.IAP.VerifyReceipt();
		receipt.status = 0;
		receipt.detail = "d";
		receipt.message = "m";
		receipt.count = 2;
		string head = "[VerifyReceipt]\nstatus: 0\ndetail: d\nmessage: m\ncount: 2\n";
		Assert.Equal(head, receipt.ToString());

		receipt.product = new List<Model.IAP.Product> { new Model.IAP.Product(), new Model.IAP.Product() };
		Assert.Equal(head + receipt.product[0].ToString() + receipt.product[1].ToString(), receipt.ToString());
	}
}
