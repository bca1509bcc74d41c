<?xml version="1.0" encoding="utf-8"?>
<!-- Renders the XmlSerializer form of PrintBasicSettings as one HTML section. A label set to empty
     hides what it heads. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" indent="yes"/>

  <xsl:template match="/PrintBasicSettings">
    <div>
      <h1><xsl:value-of select="Title"/></h1>
      <table>
        <tr><th><xsl:value-of select="NameLabel"/></th><td><xsl:value-of select="Name"/></td></tr>
      </table>

      <h2><xsl:value-of select="IPSettingsLabel"/></h2>
      <table>
        <tr><th></th><th><xsl:value-of select="EthernetPort1Label"/></th><th><xsl:value-of select="EthernetPort2Label"/></th></tr>
        <tr><th><xsl:value-of select="IPAddressLabel"/></th><td><xsl:value-of select="IPAddress1"/></td><td><xsl:value-of select="IPAddress2"/></td></tr>
        <tr><th><xsl:value-of select="SubnetMaskLabel"/></th><td><xsl:value-of select="SubnetMask1"/></td><td><xsl:value-of select="SubnetMask2"/></td></tr>
        <tr><th><xsl:value-of select="DefaultGatewayLabel"/></th><td><xsl:value-of select="DefaultGateway1"/></td><td><xsl:value-of select="DefaultGateway2"/></td></tr>
      </table>

      <h2><xsl:value-of select="ConnectionLabel"/></h2>
      <xsl:variable name="sendWaitTime" select="string(SendWaitTimeLabel) != ''"/>
      <table>
        <tr>
          <th><xsl:value-of select="NoLabel"/></th>
          <th><xsl:value-of select="CommunicationModeLabel"/></th>
          <xsl:if test="$sendWaitTime"><th><xsl:value-of select="SendWaitTimeLabel"/></th></xsl:if>
          <th><xsl:value-of select="InterfaceLabel"/></th>
          <th><xsl:value-of select="PortNumberLabel"/></th>
          <th><xsl:value-of select="AccessLabel"/></th>
          <th><xsl:value-of select="AllowAccessByIpAddressLabel"/></th>
        </tr>
        <xsl:for-each select="Connections/PrintConnection">
          <tr>
            <td><xsl:value-of select="No"/></td>
            <td><xsl:value-of select="CommunicationMode"/></td>
            <xsl:if test="$sendWaitTime"><td><xsl:value-of select="SendWaitTime"/></td></xsl:if>
            <td><xsl:value-of select="Interface"/></td>
            <td><xsl:value-of select="PortNumber"/></td>
            <td><xsl:value-of select="Access"/></td>
            <td><xsl:value-of select="AllowAccessByIpAddress"/></td>
          </tr>
        </xsl:for-each>
      </table>

      <xsl:if test="string(SelfDiagnosticLabel) != ''">
        <h2><xsl:value-of select="SelfDiagnosticLabel"/></h2>
        <table>
          <xsl:call-template name="Row"><xsl:with-param name="label" select="CommunicationTimeoutLabel"/><xsl:with-param name="value" select="CommunicationTimeout"/></xsl:call-template>
          <xsl:call-template name="Row"><xsl:with-param name="label" select="CommunicationTimeoutDigitalOffLabel"/><xsl:with-param name="value" select="CommunicationTimeoutDigitalOff"/></xsl:call-template>
          <xsl:call-template name="Row"><xsl:with-param name="label" select="CommunicationTimeoutAnalogOffLabel"/><xsl:with-param name="value" select="CommunicationTimeoutAnalogOff"/></xsl:call-template>
          <xsl:call-template name="Row"><xsl:with-param name="label" select="CommunicationTimeoutSafetyRelayOffLabel"/><xsl:with-param name="value" select="CommunicationTimeoutSafetyRelayOff"/></xsl:call-template>
        </table>
      </xsl:if>

      <h2><xsl:value-of select="AnalogIOModuleStatusLabel"/></h2>
      <table>
        <xsl:call-template name="Row"><xsl:with-param name="label" select="IncludeStatusAnalogInputLabel"/><xsl:with-param name="value" select="IncludeStatusAnalogInput"/></xsl:call-template>
        <xsl:call-template name="Row"><xsl:with-param name="label" select="IncludeStatusAnalogOutputLabel"/><xsl:with-param name="value" select="IncludeStatusAnalogOutput"/></xsl:call-template>
      </table>
    </div>
  </xsl:template>

  <!-- A labelled row; an empty label leaves the row out. -->
  <xsl:template name="Row">
    <xsl:param name="label"/>
    <xsl:param name="value"/>
    <xsl:if test="string($label) != ''">
      <tr><th><xsl:value-of select="$label"/></th><td><xsl:value-of select="$value"/></td></tr>
    </xsl:if>
  </xsl:template>
</xsl:stylesheet>
