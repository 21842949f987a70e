-- Stand-in store database: a small sample of items, customers and web orders, in T-SQL.
INSERT INTO Item (ItemLookupCode, Description, Price) VALUES (N'KET-100', N'Blue Kettle', 24.99);
INSERT INTO Item (ItemLookupCode, Description, Price) VALUES (N'MUG-200', N'Stoneware Mug', 8.50);
INSERT INTO Item (ItemLookupCode, Description, Price) VALUES (N'TEA-300', N'Loose Leaf Tea', 6.25);
INSERT INTO Item (ItemLookupCode, Description, Price) VALUES (N'CUP-400', N'Espresso Cup Set', 19.00);
INSERT INTO Customer (AccountNumber, FirstName, LastName, Address, City, State, Zip, Country, PhoneNumber, EmailAddress, PrimaryShipToID)
  VALUES (N'C-1001', N'Mary', N'Walsh', N'12 Harbour Road', N'Galway', N'Connacht', N'H91 X2Y3', N'Ireland', N'091 555 0101', N'mary.walsh@mail.example', 1);
INSERT INTO ShipTo (CustomerID, Name, Address, City, State, Country, Zip, PhoneNumber, EmailAddress)
  VALUES (1, N'Mary Walsh', N'12 Harbour Road', N'Galway', N'Connacht', N'Ireland', N'H91 X2Y3', N'091 555 0101', N'mary.walsh@mail.example');
INSERT INTO Customer (AccountNumber, FirstName, LastName, Address, City, State, Zip, Country, PhoneNumber, EmailAddress)
  VALUES (N'C-1002', N'Sean', N'Byrne', N'4 Mill Lane', N'Cork', N'Munster', N'T12 AB34', N'Ireland', N'021 555 0202', N'sean.byrne@mail.example');
INSERT INTO Customer (AccountNumber, FirstName, LastName, Address, City, State, Zip, Country, PhoneNumber, EmailAddress)
  VALUES (N'web-00000007', N'Aoife', N'Kelly', N'7 Quay Street', N'Limerick', N'Munster', N'V94 K7L2', N'Ireland', N'061 555 0707', N'aoife.kelly@mail.example');

INSERT INTO Exchange (DateCreated, Comment, Status, Data) VALUES ('2026-11-20 09:30:00', N'WO-1001', 1, N'<Order domain="shop.example">
<AddressInfo type="BILL" id="B1" userlocalfield="EmailAddress" userremotefield="Email"><Name><First>Sean</First><Last>Byrne</Last><Full>Sean Byrne</Full></Name><Address1>4 Mill Lane</Address1><City>Cork</City><State>Munster</State><Country>Ireland</Country><Zip>T12 AB34</Zip><Phone>021 555 0202</Phone><Email>sean.byrne@mail.example</Email></AddressInfo>
<AddressInfo type="SHIP" id="S1"><Name><First>Sean</First><Last>Byrne</Last><Full>Sean Byrne</Full></Name><Address1>4 Mill Lane</Address1><City>Cork</City><State>Munster</State><Country>Ireland</Country><Zip>T12 AB34</Zip></AddressInfo>
<Shipping>Standard Post</Shipping>
<Item><Id>1</Id><Code>TEA-300</Code><Description>Loose Leaf Tea</Description><Unit-Price>6.25</Unit-Price><Quantity>2</Quantity></Item>
<Total><Line type="SHIPPING">3.50</Line><Line type="TOTAL">16.00</Line></Total>
</Order>');
INSERT INTO Exchange (DateCreated, Comment, Status, Data) VALUES ('2026-11-24 14:05:00', N'WO-1002', 2, N'<Order domain="gifts.example">
<AddressInfo type="BILL" id="B2" userlocalfield="AccountNumber" userremotefield="Account"><Account>C-1001</Account><Name><First>Mary</First><Last>Walsh</Last><Full>Mary Walsh</Full></Name><Address1>12 Harbour Road</Address1><City>Galway</City><State>Connacht</State><Country>Ireland</Country><Zip>H91 X2Y3</Zip><Email>mary.walsh@mail.example</Email></AddressInfo>
<Shipping>Standard Post</Shipping>
<Item><Id>1</Id><Code>MUG-200</Code><Description>Stoneware Mug</Description><Unit-Price>8.50</Unit-Price><Quantity>4</Quantity></Item>
<Total><Line type="SHIPPING">3.50</Line><Line type="TOTAL">37.50</Line></Total>
</Order>');
INSERT INTO Exchange (DateCreated, Comment, Status, Data) VALUES ('2026-12-01 10:15:00', N'WO-1003', 0, N'<Order domain="shop.example">
<AddressInfo type="BILL" id="B3" userlocalfield="AccountNumber" userremotefield="Account"><Account>C-1001</Account><Name><First>Mary</First><Last>Walsh</Last><Full>Mary Walsh</Full></Name><Address1>12 Harbour Road</Address1><City>Galway</City><State>Connacht</State><Country>Ireland</Country><Zip>H91 X2Y3</Zip><Phone>091 555 0101</Phone><Email>mary.walsh@mail.example</Email></AddressInfo>
<AddressInfo type="SHIP" id="S3"><Name><First>Mary</First><Last>Walsh</Last><Full>Mary Walsh</Full></Name><Address1>12 Harbour Road</Address1><City>Galway</City><State>Connacht</State><Country>Ireland</Country><Zip>H91 X2Y3</Zip></AddressInfo>
<Shipping>Express Courier</Shipping>
<Comments>Please ring the bell twice.</Comments>
<Comments WindowTitle="Gift Message">Wrap the kettle as a gift.</Comments>
<Item><Id>11</Id><Code>KET-100</Code><Description>Blue Kettle</Description><Unit-Price>24.99</Unit-Price><Quantity>1</Quantity><Comment>Gift wrapped</Comment></Item>
<Item><Id>12</Id><Code>MUG-200</Code><Description>Stoneware Mug</Description><Unit-Price>7.50</Unit-Price><Quantity>2</Quantity><DiscountCode>MUGS10</DiscountCode></Item>
<Total><Line type="SHIPPING">6.95</Line><Line type="TOTAL">46.94</Line></Total>
</Order>');
INSERT INTO Exchange (DateCreated, Comment, Status, Data) VALUES ('2026-12-05 16:40:00', N'WO-1004', 0, N'<Order domain="shop.example">
<AddressInfo type="BILL" id="B4"><Title>Mr</Title><Name><First>Liam</First><Last>Doyle</Last><Full>Liam Doyle</Full></Name><Company>Doyle Crafts</Company><Address1>3 Abbey Street</Address1><Address2>Unit 2</Address2><City>Kilkenny</City><State>Leinster</State><Country>Ireland</Country><Zip>R95 D4E5</Zip><Phone>056 555 0404</Phone><Fax>056 555 0405</Fax><Email>liam.doyle@mail.example</Email><TaxExempt>0</TaxExempt><CustomText1>Trade</CustomText1></AddressInfo>
<AddressInfo type="SHIP" id="S4"><Name><First>Liam</First><Last>Doyle</Last><Full>Liam Doyle</Full></Name><Company>Doyle Crafts</Company><Address1>3 Abbey Street</Address1><Address2>Unit 2</Address2><City>Kilkenny</City><State>Leinster</State><Country>Ireland</Country><Zip>R95 D4E5</Zip></AddressInfo>
<Shipping>Standard Post</Shipping>
<Comments>First order.</Comments>
<Item><Id>21</Id><Code>CUP-400</Code><Description>Espresso Cup Set</Description><Unit-Price>19.00</Unit-Price><Quantity>1</Quantity></Item>
<Item><Id>22</Id><Code>GONE-999</Code><Description>Retired Teapot</Description><Unit-Price>15.00</Unit-Price><Quantity>1</Quantity></Item>
<Total><Line type="SHIPPING">3.50</Line><Line type="TOTAL">37.50</Line></Total>
<Options><Option name="GIFTWRAP">no</Option><Option name="CUSTOMERISTEMPORARY">yes</Option></Options>
</Order>');
INSERT INTO Exchange (DateCreated, Comment, Status, Data) VALUES ('2026-12-08 11:20:00', N'WO-1005', 0, N'<Order domain="gifts.example">
<AddressInfo type="BILL" id="B5"><Name><First>Aoife</First><Last>Kelly</Last><Full>Aoife Kelly</Full></Name><Address1>7 Quay Street</Address1><City>Limerick</City><State>Munster</State><Country>Ireland</Country><Zip>V94 K7L2</Zip></AddressInfo>
<AddressInfo type="SHIP" id="S5"><Name><First>Aoife</First><Last>Kelly</Last><Full>Aoife Kelly</Full></Name><Address1>7 Quay Street</Address1><City>Limerick</City><State>Munster</State><Country>Ireland</Country><Zip>V94 K7L2</Zip></AddressInfo>
<Shipping>Standard Post</Shipping>
<Item><Id>31</Id><Code>TEA-300</Code><Description>Loose Leaf Tea</Description><Unit-Price>6.25</Unit-Price><Quantity>3</Quantity></Item>
<Total><Line type="SHIPPING">3.50</Line><Line type="TOTAL">22.25</Line></Total>
</Order>');
INSERT INTO Exchange (DateCreated, Comment, Status, Data) VALUES ('2026-12-10 08:55:00', N'WO-1006', 0, N'<Order domain="shop.example">
<AddressInfo type="BILL" id="B6" userlocalfield="EmailAddress" userremotefield="Email"><Name><First>Sean</First><Last>Byrne</Last><Full>Sean Byrne</Full></Name><Address1>4 Mill Lane</Address1><City>Cork</City><State>Munster</State><Country>Ireland</Country><Zip>T12 AB34</Zip><Phone>021 555 0202</Phone><Email>sean.byrne@mail.example</Email></AddressInfo>
<AddressInfo type="SHIP" id="S6"><Name><First>Niamh</First><Last>Byrne</Last><Full>Niamh Byrne</Full></Name><Address1>9 College Road</Address1><City>Dublin</City><State>Leinster</State><Country>Ireland</Country><Zip>D04 F6G7</Zip></AddressInfo>
<Shipping>Express Courier</Shipping>
<Item><Id>41</Id><Code>KET-100</Code><Description>Blue Kettle</Description><Unit-Price>24.99</Unit-Price><Quantity>1</Quantity></Item>
<Item><Id>42</Id><Code>TEA-300</Code><Description>Loose Leaf Tea</Description><Unit-Price>6.25</Unit-Price><Quantity>1</Quantity></Item>
<Total><Line type="SHIPPING">6.95</Line><Line type="TOTAL">38.19</Line></Total>
</Order>');
